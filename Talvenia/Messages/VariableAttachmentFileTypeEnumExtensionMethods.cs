using System;

namespace Talvenia.Messages
{
    public static class VariableAttachmentFileTypeEnumExtensionMethods
    {
        /// <summary>
        /// WordMlFile maps to ".pdf" and the error variant to ".xml". Any value not listed here
        /// throws.
        /// </summary>
        public static string FileExtension(VariableAttachmentFileTypeEnum type)
        {
            switch (type)
            {
                case VariableAttachmentFileTypeEnum.HtmlFile:
                    return ".html";
                case VariableAttachmentFileTypeEnum.WordMlFile:
                    return ".pdf";
                case VariableAttachmentFileTypeEnum.WordMlFileWithError:
                    return ".xml";
                case VariableAttachmentFileTypeEnum.None:
                    return string.Empty;
                default:
                    throw new ApplicationException("Variable exception type not handled");
            }
        }
    }
}
