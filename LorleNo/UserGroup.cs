namespace LorleNo
{
    /// <summary>
    /// The user roles UserVariables.intUserRole holds. Constants rather than an enum, because screens compare them with the
    /// int role both with and without a cast.
    /// </summary>
    public static class UserGroup
    {
        public const int SchoolAdmin = 1;
        public const int MultiUserAdmin = 2;
    }
}
