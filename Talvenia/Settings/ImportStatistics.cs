/*
 * Reads import counts and last-sync times from a DataRow; the parameterless constructor leaves the
 * counts at zero and both times null.
 */
using System;
using System.Data;
namespace Talvenia.Settings
{
	/// <summary>
	/// Summary description for ImportStatistics.
	/// </summary>
    [Serializable]
    public class ImportStatistics
	{
        public int NumberOfLeavers;
        public int SecurityLettersNeeded;
        public DateTime? dtmLastSYMETROMemberSync = null;
        public DateTime? dtmLastSYMETROContactSync = null;

		/// <summary>
		/// Initializes a new instance of the ImportStatistics class.
		/// </summary>
		/// <returns></returns>
		public ImportStatistics(DataRow row)
		{
            // Parses the ToString form, so a DBNull or non-numeric value in either count column
            // throws a FormatException.
            NumberOfLeavers = int.Parse(row["NumberOfLeavers"].ToString());
            SecurityLettersNeeded = int.Parse(row["SecurityLettersNeeded"].ToString());

            if (!row["LastMemberImport"].Equals(DBNull.Value))
            {
                DateTime dTime = Convert.ToDateTime(row["LastMemberImport"]);
                // A year of 2004 or earlier is treated as no sync and leaves the field null; a
                // year of 2005 is kept.
                if (dTime.Year > 2004)
                {
                    dtmLastSYMETROMemberSync = Convert.ToDateTime(row["LastMemberImport"]);
                }                
            }
            if (!row["LastContactImport"].Equals(DBNull.Value))
            {
                // Same rule as for the member import: DBNull, or a year up to 2004, leaves the
                // contact sync time null.
                if (Convert.ToDateTime(row["LastContactImport"]).Year > 2004)
                {
                    dtmLastSYMETROContactSync = Convert.ToDateTime(row["LastContactImport"]);
                }
            }
		}

        public ImportStatistics()
        {            
        }


    }
}
