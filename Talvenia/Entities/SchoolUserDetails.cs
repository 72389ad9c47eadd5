using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// The first user's part of a self-service registration.
    /// </summary>
    [Serializable]
    public class SchoolUserDetails
    {
        public string UserName;
        public string Password;
        public string Salutation;
        public string Forename;
        public string Surname;
        public string JobTitle;
        public string EmailAddres;
    }
}
