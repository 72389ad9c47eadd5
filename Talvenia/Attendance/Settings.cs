using System;
using Talvenia.General;

namespace Talvenia
{
	/// <summary>
	/// This namespace contains the structures and specific classes needed for the sending of notification emails
	/// to the schools attendance offices to inform them of unexplained absences
	/// </summary>
	namespace Attendance
	{
		/// <summary>
		/// Class holding all of the settings that we need to know to send emails out to attendance officers
		/// </summary>
		[System.Serializable()]
		public class Settings
		{
			///<summary>The schools attendance officers email address</summary>
			public string AttendanceOfficerEmail;

			/// <summary>The schools unexplained absence code used on SYMETRO so that we can email attendance officers with the unexplained absence - defaults to N</summary>
			public char UnexplainedAbsenceMark = 'N';

			/// <summary>
			/// Keeps the default unexplained absence mark N; the email address stays null until
			/// set.
			/// </summary>
			public Settings()
			{
			}

			/// <summary>
			/// The mark is stored as given; no check is made that it matches a SYMETRO code.
			/// </summary>
			public Settings(string attendanceOfficerEmail, char unexplainedAbsenceMark)
			{
				AttendanceOfficerEmail = attendanceOfficerEmail;
				UnexplainedAbsenceMark = unexplainedAbsenceMark;
			}
		}
	}
}
