/*
 * Zero-based index of the dialog button chosen; visible only inside this assembly.
 */
namespace Talvenia.General
{
    internal enum DialogBoxResult
    {
        Button1 = 0,
        Button2 = 1,
        Button3 = 2,
    }
}
