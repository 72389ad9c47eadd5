using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Talvenia.DesktopSecurity;
using Talvenia.DesktopSecurity.Extensions;

namespace TalveniaServer
{
    /// <summary>
    /// The Talvenia server stand-in's store (in memory, loaded from the seed file): schools, accounts, sessions and
    /// inbound replies. Partial: a service that keeps more adds its own part (Store.Xxx.cs) and reads its own seed
    /// elements from Seed.
    /// </summary>
    public partial class Store
    {
        public XElement Seed { get; private set; }
        public List<School> Schools = new List<School>();
        public List<Account> Accounts = new List<Account>();
        public List<Session> Sessions = new List<Session>();
        public List<InboundReply> Replies = new List<InboundReply>();
        /// <summary>Integration tokens handed out: token -> (account id, application).</summary>
        public Dictionary<string, KeyValuePair<long, string>> IntegrationTokens = new Dictionary<string, KeyValuePair<long, string>>();

        public static Store Load(string seedFile)
        {
            Store store = new Store { Seed = XElement.Load(seedFile) };
            foreach (XElement school in store.Seed.Elements("school"))
                store.Schools.Add(new School { Id = (int)school.Attribute("id"), Name = (string)school.Attribute("name"), LADDCSFCode = (int)school.Attribute("laDcsfCode") });
            foreach (XElement user in store.Seed.Elements("user"))
                store.Accounts.Add(new Account
                {
                    Id = (long)user.Attribute("id"),
                    SchoolId = (int)user.Attribute("school"),
                    Role = (int)user.Attribute("role"),
                    Identity = new TalveniaIdentity
                    {
                        Username = (string)user.Attribute("name"),
                        PasswordSalt = Convert.FromBase64String((string)user.Attribute("passwordSalt")),
                        Password = (string)user.Attribute("password"),
                        MemorableDataSalt = Convert.FromBase64String((string)user.Attribute("memorableDataSalt")),
                        MemorableData = (string)user.Attribute("memorableData"),
                    }
                });
            foreach (XElement reply in store.Seed.Elements("reply"))
                store.Replies.Add(new InboundReply
                {
                    InboundMessageID = (long)reply.Attribute("id"),
                    SchoolId = (int)reply.Attribute("school"),
                    Received = (DateTime)reply.Attribute("received"),
                    From = (string)reply.Attribute("from"),
                    Member = (string)reply.Attribute("member"),
                    RegGroup = (string)reply.Attribute("regGroup"),
                    YearGroup = (string)reply.Attribute("yearGroup"),
                    MessageTypeID = (int)reply.Attribute("messageType"),
                    ReplyTypeID = (int)reply.Attribute("replyType"),
                    Read = (bool)reply.Attribute("read"),
                    Body = reply.Value,
                });
            return store;
        }

        public Account FindAccount(string userName)
        {
            return Accounts.Find(a => string.Equals(a.Identity.Username, userName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The account these sign-in details open, or null: an unknown user, a locked account or a wrong value.</summary>
        public Account CheckSignIn(string userName, string password, string memorableData)
        {
            Account account = FindAccount(userName);
            if (account == null || account.Identity.LoginAttempt >= 3
                || account.Identity.Password != password.SHA2Hash(account.Identity.PasswordSalt)
                || account.Identity.MemorableData != memorableData.SHA2Hash(account.Identity.MemorableDataSalt))
                return null;
            return account;
        }

        /// <summary>Opens a new session with a random id, as the server's sign-in does.</summary>
        public Session OpenSession(string userName, string memorableData)
        {
            byte[] random = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) rng.GetBytes(random);
            Session session = new Session { UserName = FindAccount(userName).Identity.Username, MemorableData = memorableData, SessionID = (int)(BitConverter.ToUInt32(random, 0) % 99999999) + 1 };
            Sessions.Add(session);
            return session;
        }

        /// <summary>The session a credential object[] {user name, session id, memorable data} names, or null.</summary>
        public Session FindSession(object[] credentials)
        {
            if (credentials == null || credentials.Length < 3) return null;
            int sessionId;
            if (!int.TryParse(Convert.ToString(credentials[1]), out sessionId)) return null;
            return Sessions.Find(s => s.SessionID == sessionId
                && string.Equals(s.UserName, Convert.ToString(credentials[0]), StringComparison.OrdinalIgnoreCase)
                && s.MemorableData == Convert.ToString(credentials[2]));
        }
    }

    public class School
    {
        public int Id;
        public string Name;
        /// <summary>LA number followed by the school number.</summary>
        public int LADDCSFCode;
    }

    public class Account
    {
        public long Id;
        /// <summary>User name, password and memorable data hashes with their salts, failed attempts, last seen.</summary>
        public TalveniaIdentity Identity;
        public int SchoolId;
        /// <summary>The user's group (UserGroup: 1 = school admin).</summary>
        public int Role;
    }

    public class Session
    {
        public int SessionID;
        public string UserName;
        public string MemorableData;
    }

    public class InboundReply
    {
        public long InboundMessageID;
        public int SchoolId;
        public DateTime Received;
        public string From;
        public string Member;
        public string RegGroup;
        public string YearGroup;
        public int MessageTypeID;
        public int ReplyTypeID;
        public bool Read;
        public bool Deleted;
        public string Body;
    }
}
