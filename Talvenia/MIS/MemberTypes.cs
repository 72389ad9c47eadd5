namespace Talvenia.MIS
{
    /// <summary>
    /// flags enum defining members of the various roles in the data interface service
    /// </summary>
    [System.Flags]
    public enum MemberTypes
    {
        /// <summary>
        /// Each member takes its own power of two, so roles combine with bitwise OR.
        /// </summary>
        Students = 1,
        Staff = 2,
        PreAdmissionStudents = 4,
        /// <summary>
        /// All is 1 | 2 | 4 = 7, so a new role must take 8 and All must be raised to 15.
        /// </summary>
        All = 7
    };
}
