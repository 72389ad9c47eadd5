/*
 * Merge action for a record; Ignore is zero, so an unset value means Ignore.
 */
namespace Talvenia.Merge
{
    public enum DatabaseActionEnum
    {
        Ignore,
        Insert,
        Update,
        Delete,
    }
}
