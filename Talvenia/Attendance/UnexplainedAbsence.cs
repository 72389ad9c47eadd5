using Talvenia.Merge;

namespace Talvenia
{
	namespace Attendance
	{
		/// <summary>
		/// Stores unexplained absences data used when emailing attendance officers
		/// </summary>
		[System.Serializable()]
		public class UnexplainedAbsence
		{
			#region Public Members

			/// <summary>
			/// The schools MIS ID
			/// </summary>
			public string MISID;

			/// <summary>
			/// Boolean indicating whether or not there is an unexplained AM absence. Set this to false once the absence has been explained. DO NOT RESET MANUALLY
			/// </summary>
			public bool UnexplainedAM;

			/// <summary>
			/// Boolean indicating where or not there is an unexplained PM absence. Set this to false once the absence has been explained. DO NOT RESET MANUALLY
			/// </summary>
			public bool UnexplainedPM;

			/// <summary>
			/// The date this absence occurred. This is so you do not send attendance officers an absence that has already been explained
			/// </summary>
			public System.DateTime AbsenceDate;

			/// <summary>
			/// The ID of the absence record in the absence_summary table. This is used if whilst running a merge we find that a more up to date record is in the database and so we need to merge instead of inserting
			/// </summary>
			public long AbsenceID;

			#endregion

			#region Private Members

			/// <summary>
			/// Indicates whether or not the AM unexplained absence has been sent out to a attendance officer or not
			/// </summary>
			private bool _unexplainedAMResolved;

			/// <summary>
			/// Indicates whether or not the PM unexplained absence has been sent out to a attendance officer or not
			/// </summary>
			public bool _unexplainedPMResolved;

			/// <summary>
			/// States what action we need to take on this database record if this is a merge
			/// </summary>
			private DatabaseActionEnum _actionForThisRecord = DatabaseActionEnum.Insert;

			#endregion

			#region Constructors

			/// <summary>
			/// Default constructor
			/// </summary>
			public UnexplainedAbsence()
			{
			}

			/// <summary>
			/// Constructor specifying the basic data needed to send out an email to an attendance officer
			/// </summary>
			/// <param name="misID">The MIS ID of the school that you are sending the email from</param>		
			/// <param name="unexplainedAM">Boolean indicating there was an unexplained AM for this child</param>
			/// <param name="unexplainedPM">Boolean indicating there was an unexplained PM for this child</param>
			/// <param name="absenceDate">The date that the unexplained absence has occurred</param>
			public UnexplainedAbsence(string misID, bool unexplainedAM, bool unexplainedPM, System.DateTime absenceDate)
			{
				// Leaves AbsenceID at 0, both resolved flags false and the action at Insert, which
				// suits a record not yet stored.
				MISID = misID;
				UnexplainedAM = unexplainedAM;
				UnexplainedPM = unexplainedPM;
				AbsenceDate = absenceDate;
			}

			/// <summary>
			/// Constructor to use when you have all of the data for an unexplained absence i.e. From the database
			/// </summary>
			/// <param name="misID">The MIS ID of the school that you are creating the unexplained absence record for</param>
			/// <param name="unexplainedAM">Boolean indicating there is an unexplained AM</param>
			/// <param name="unexplainedPM">Boolean indicating there is an unexplained PM</param>
			/// <param name="unexplainedAMResolved">Boolean indicating whether or not the unexplained AM absence has been sent out to the attendance officers</param>
			/// <param name="unexplainedPMResolved">>Boolean indicating whether or not the unexplained PM absence has been sent out to the attendance officers</param>
			/// <param name="absenceDate">The date the absence occurred</param>
			/// <param name="absenceID">The PK of the Absence Summary record in the database</param>
			public UnexplainedAbsence(string misID, bool unexplainedAM, bool unexplainedPM, bool unexplainedAMResolved, 
				bool unexplainedPMResolved, System.DateTime absenceDate, long absenceID)
			{
				// The action still starts at Insert here; only a merge or ResolveAbsences changes
				// it.
				MISID = misID;
				UnexplainedAM = unexplainedAM;
				UnexplainedPM = unexplainedPM;
				AbsenceDate = absenceDate;
				AbsenceID = absenceID;
				_unexplainedAMResolved = unexplainedAMResolved;
				_unexplainedPMResolved = unexplainedPMResolved;
			}

			#endregion

			#region Public Properties

			/// <summary>
			/// Getter/Setter for the _unexplainedAMResolved member variable. Indicates whether or not the AM absence is resolved yet
			/// </summary>
			public bool UnexplainedAMResolved
			{
				// Setting either resolved flag directly leaves ActionForThisRecord unchanged, so
				// the change is not saved unless a merge or ResolveAbsences marks the record for
				// update.
				get{ return _unexplainedAMResolved;}
				set{ _unexplainedAMResolved = value;}
			}

			/// <summary>
			/// Getter/setter for the _unexplainedPMResolved member variable. Indiactes whether or not the PM absence has been resolved yet
			/// </summary>
			public bool UnexplainedPMResolved
			{
				get{ return _unexplainedPMResolved;}
				set{ _unexplainedPMResolved = value;}
			}

			/// <summary>
			/// Returns the action we need to take on this database record if it is a merge
			/// </summary>
			public DatabaseActionEnum ActionForThisRecord
			{
				// Read-only: only MergeWithUnexplainedAbsenceRecordFromDB and ResolveAbsences set
				// it.
				get{ return _actionForThisRecord;}
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// Used in a merge operation when passed the same record from the database. It will merge the records, taking the most recent data so that we can check to see if we have actually worked out
			/// any unexplained absences
			/// </summary>
			/// <param name="fromDB">The Record from the database row</param>
			public void MergeWithUnexplainedAbsenceRecordFromDB(UnexplainedAbsence fromDB)
			{
					// Set the action for this record down.
				_actionForThisRecord = DatabaseActionEnum.Ignore;

					// Update the absence ID so that the record is updated properly. The other data will stay the same
				AbsenceID = fromDB.AbsenceID;

					// Apply the rules
				if( UnexplainedAM && !(fromDB.UnexplainedAM) )
				{
						// The user has inserted a new absence
					_actionForThisRecord = DatabaseActionEnum.Update;
				}
				// There is no else between the AM and PM checks, so a new absence in either
				// session is enough for Update.
				if( UnexplainedPM && !(fromDB.UnexplainedPM) )
				{
						// The user has inserted a new absence
					_actionForThisRecord = DatabaseActionEnum.Update;
				}

				// Example: AM is true here and in the stored row, and already resolved there. The
				// AM absence is reopened with resolved set to false so it is emailed again, and
				// the row is updated.
				if( UnexplainedAM && fromDB.UnexplainedAM && fromDB.UnexplainedAMResolved)
				{
						// The user has fixed a previous error, which has been sent out, so mark the absence as unresolved so we send it out again
					UnexplainedAM = true;
					UnexplainedAMResolved = false;
					_actionForThisRecord = DatabaseActionEnum.Update;
				}
				else if( !UnexplainedAM && fromDB.UnexplainedAM)
				{
						// The user has fixed a previous error, which has not been sent. Mark this record resolved and leave it as not updated,
						// The update will happen in the next user entered attendance if PimSyncHelper works properly, if it doesn't then we do not need to send this anyway this was
						// always a really small window
					_unexplainedAMResolved = true;
					// The stored AM absence is kept and marked resolved, so it is never emailed;
					// an update is only needed if the stored row had not yet been marked.
					UnexplainedAM = true;
					if( fromDB.UnexplainedAMResolved == false )
						_actionForThisRecord = DatabaseActionEnum.Update;
				}

					// Now do the same for PM
				if( !UnexplainedPM && fromDB.UnexplainedPM )
				{
						// The user has fixed a previous error, which has not been sent. Mark this record resolved and leave it as not updated,
						// The update will happen in the next user entered attendance if PimSyncHelper works properly, if it doesn't then we do not need to send this anyway this was
						// always a really small window
					_unexplainedPMResolved = true;
					// Same rule as the AM branch, with the two tests in the other order; their
					// conditions cannot both hold, so the order has no effect.
					UnexplainedPM = true;	
					if( fromDB.UnexplainedPMResolved == false )
						_actionForThisRecord = DatabaseActionEnum.Update;
				}
				else if( UnexplainedPM && fromDB.UnexplainedPM && fromDB.UnexplainedPMResolved )
				{
						// The user has fixed a previous error, which has been sent out, so mark the absence as unresolved so we send it out again
					UnexplainedPM = true;
					// As for AM, an absence present on both sides but not yet resolved in the
					// stored row falls through both branches and leaves the action as it is.
					UnexplainedPMResolved = false;	
					_actionForThisRecord = DatabaseActionEnum.Update;
				}

					// Keep any existing unexplained absences from the database
				if( !UnexplainedAM && fromDB.UnexplainedAM )
					UnexplainedAM = true;
				if( !UnexplainedPM && fromDB.UnexplainedPM )
					UnexplainedPM = true;
			}

			/// <summary>
			/// Marks all absences for this child and group resolved so that they wont be sent out to the attendance officers again
			/// </summary>
			public void ResolveAbsences()
			{
				// Copies each absence flag into its resolved flag, so a session with no absence
				// ends up unresolved. Example: AM true, PM false and AM resolved false gives AM
				// resolved true and Update; calling again gives Ignore.
				if( _unexplainedAMResolved != UnexplainedAM || _unexplainedPMResolved != UnexplainedPM )
				{
					_unexplainedAMResolved = UnexplainedAM;
					_unexplainedPMResolved = UnexplainedPM;
					_actionForThisRecord = DatabaseActionEnum.Update;
				}
				else
					_actionForThisRecord = DatabaseActionEnum.Ignore;
			}


			#endregion
		}
	}
}
