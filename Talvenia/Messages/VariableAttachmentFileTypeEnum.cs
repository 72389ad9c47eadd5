/*
 * File type of a variable attachment, with None as zero, the default.
 */
namespace Talvenia.Messages
{
    public enum VariableAttachmentFileTypeEnum
    {
        None,
        HtmlFile,
        WordMlFile,
        WordMlFileWithError
    }
}
