/*
 * Kinds of lock, with explicit values 1 to 8, so no member is zero.
 */
namespace Talvenia.Locking
{
    public enum LockTypeEnum
    {
        AttendanceImport = 1,
        Obsolete1 = 2,
        Obsolete2 = 3,
        Obsolete3 = 4,
        Obsolete4 = 5,
        Obsolete5 = 6,
        AllMemberBasedManagement = 7,
        ArchiveEmailAttachments = 8
    }
}
