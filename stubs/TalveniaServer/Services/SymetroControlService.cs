using System;
using System.Collections.Generic;
using System.Linq;
using BravoNix.Entities;
using Talvenia.InternalEntities;
using Talvenia.Messages;
using Talvenia.MIS.SyncGateway;

namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server's SymetroControl web service, which the BravoNix plug-in calls from
    /// SYMETRO: sign-in with a session, session check, the targets a message can have, and inserting a standard or
    /// HTML message. The credential is the plug-in's LoginCredential.ToObjectArray(): user name, password, memorable
    /// data, session id, version, host, IP; each operation checks it itself ([NoSession]).
    /// </summary>
    [SoapService("SymetroControl")]
    public class SymetroControlService : SoapService
    {
        /// <summary>A SYMETROConnectionResultEnum value; on success sessionID is the new session's id.</summary>
        [NoSession]
        public int LoginAndCreateSession(object[] credential, ref int sessionID)
        {
            string userName = Convert.ToString(credential[0]);
            Account account = Store.CheckSignIn(userName, Convert.ToString(credential[1]), Convert.ToString(credential[2]));
            if (account == null)
                return (int)SYMETROConnectionResultEnum.InvalidLogin;
            account.Identity.LastSeen = DateTime.Now;
            sessionID = Store.OpenSession(userName, Convert.ToString(credential[2])).SessionID;
            return (int)SYMETROConnectionResultEnum.Successful;
        }

        [NoSession]
        public SessionCheckResultEnum CheckSessionID(object[] credential)
        {
            return FindSession(credential) == null ? SessionCheckResultEnum.FailureSessionExpired : SessionCheckResultEnum.SuccessValidSession;
        }

        /// <summary>
        /// The targets (as numbers) that suit every kind of recipient given: a student's message can go to the
        /// student, the priority parent or all parents; a staff member's only to that person.
        /// Recipients the school does not hold are not counted.
        /// </summary>
        [NoSession]
        public object[] GetTargetsUserCanCreate(object[] credential, object[] recipients, Devices devices, ref int numberOfDoctorCompanions, ref int numberOfContacts, ref int numberOfStaffMembers)
        {
            List<Member> members = Members(credential, recipients).Where(m => m != null).ToList();
            numberOfDoctorCompanions = members.Count(m => m.Role == Roles.Student);
            numberOfContacts = 0;
            numberOfStaffMembers = members.Count(m => m.Role != Roles.Student);
            if (members.Count == 0) return new object[0];
            if (numberOfContacts + numberOfStaffMembers > 0) return new object[] { (int)Targets.Self };
            return new object[] { (int)Targets.Self, (int)Targets.PrimeParent, (int)Targets.AllParents };
        }

        [NoSession]
        public bool insertStandardMessage(object[] credential, Targets targets, object[] recipients, Devices devices, string messageSubject, ref string friendlyErrorMessage)
        {
            return Insert(credential, targets, recipients, devices, messageSubject, null, false, null, ref friendlyErrorMessage);
        }

        [NoSession]
        public bool InsertHTMLMessageAsAlert(object[] credential, object[] htmlBinarys, Targets targets, object[] recipients, string html, bool alert, string messageSubject, ref string friendlyErrorMessage)
        {
            return Insert(credential, targets, recipients, Devices.EMail, messageSubject, html, alert, htmlBinarys, ref friendlyErrorMessage);
        }

        /// <summary>
        /// Stores the message for the signed-in user's school; refused (false) when a recipient is not one of the
        /// school's members. friendlyErrorMessage tells the user what happened.
        /// </summary>
        private bool Insert(object[] credential, Targets targets, object[] recipients, Devices devices, string subject, string html, bool alert, object[] htmlBinarys, ref string friendlyErrorMessage)
        {
            List<Member> members = Members(credential, recipients);
            if (members.Contains(null))
            {
                friendlyErrorMessage = "Some of the recipients are not known to Talvenia.";
                return false;
            }
            InsertedMessage message = new InsertedMessage
            {
                MessageID = Store.InsertedMessages.Count + 1,
                SchoolId = Account.SchoolId,
                UserName = Session.UserName,
                Created = DateTime.Now,
                Targets = targets,
                Recipients = members.Select(m => int.Parse(m.MisID)).ToArray(),
                Devices = devices,
                Subject = subject,
                Html = html,
                Alert = alert,
            };
            foreach (object[] part in (htmlBinarys ?? new object[0]).Cast<object[]>())
                message.HtmlBinarys[(string)part[0]] = (byte[])part[1];
            Store.InsertedMessages.Add(message);
            Console.WriteLine("SymetroControl: message {0} ({1}) \"{2}\" to {3} recipient(s)", message.MessageID, devices, subject, members.Count);
            friendlyErrorMessage = "Your message to " + members.Count + " recipient(s) has been created in Talvenia.";
            return true;
        }

        /// <summary>The school's member, as the MIS import synced it, each recipient id names (null where the school has none); the session must be valid.</summary>
        private List<Member> Members(object[] credential, object[] recipients)
        {
            Session = FindSession(credential);
            if (Session == null) throw new Exception("Your session is not valid or has expired. Please sign in again.");
            SyncSchool school;
            List<TalveniaDataObject> held = Store.SyncSchools.TryGetValue(Account.SchoolId, out school) ? school.All("Member") : new List<TalveniaDataObject>();
            return recipients.Select(r => held.Cast<Member>().FirstOrDefault(m => m.MisID == Convert.ToInt32(r).ToString())).ToList();
        }

        private Session FindSession(object[] credential)
        {
            return credential == null || credential.Length < 4 ? null : Store.FindSession(new object[] { credential[0], credential[3], credential[2] });
        }
    }
}
