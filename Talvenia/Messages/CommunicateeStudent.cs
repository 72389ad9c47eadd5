/*
 * Serializable per-student message entry carrying names, form, year, plain and HTML message text,
 * and flags for email, SMS and app delivery.
 */
using System;

namespace Talvenia.Messages
{
    [Serializable]
    public class CommunicateeStudent
    {
        public String MISID { get; set; }

        public String SCMID { get; set; }

        public String CommunicateeMISID { get; set; }

        public String ForeName { get; set; }

        public String SurName { get; set; }

        public String Form { get; set; }

        public String Year { get; set; }

        public String MessageTextPlain { get; set; }

        public String MessageTextHTML { get; set; }

        public Boolean Email { get; set; }

        public Boolean SMS { get; set; }

        public Boolean AppMessage { get; set; }

        public Guid Identifier { get; set; }

        public string FullName
        {
            // Adds the form in parentheses: ForeName A, SurName B and Form C give "A B (C)";
            // FirstNameAndSurname is the same without the form.
            get { return ForeName + " " + SurName + " (" + Form + ")"; }
        }

        public string FirstNameAndSurname
        {
            get { return ForeName + " " + SurName; }
        }

        public Nullable<long> UserMessageId { get; set; }
    }
}
