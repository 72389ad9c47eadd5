/*
 * Declares an internal class with no fields, properties or methods.
 */
using Talvenia.Messages;
using BravoNix.Entities;

namespace Talvenia.Messages
{
    #region Extensions Class

    internal class VariableAttachmentTypeExtensionMethods
    {
    }

    #endregion
}
