using System;
using Talvenia.Entities;

namespace Talvenia.Messages
{
	/// <summary>
	/// Summary description for WildCard.
	/// </summary>

    [Serializable()]
    public class WildCard
	{
        public int WildCardID;
        public string Name;
        public string Description;
        public string SampleData;
        public int MaxLength;

        public bool AvailableForEmail;
        public bool AvailableForSMS;

	 
        public WildCard()
        {}
      

        public WildCard ( string name, bool availableSMS, bool availableEmail)
        {
            Name=name;
            AvailableForEmail=availableEmail;
            AvailableForSMS=availableSMS;
        }
      
      
        public WildCard ( int wildcardID,
                          string name, 
                          string description,
                          string sampleData, 
                          int maxLength,
                          bool availableSMS,
                          bool availableEmail
                        )
        {
            WildCardID = wildcardID;
            Name = name;
            Description = description;
            SampleData = sampleData;
            MaxLength= maxLength;
            AvailableForEmail=availableEmail;
            AvailableForSMS=availableSMS;
        }


        // counts the number of times this Wildcard appears in the string 'toExamine'
        public int Occurrences( string toExamine )
        {
            int total = 0;
            // Count the upper-cased occurrence, e.g. 'SURNAME'
            total += CountOccurrences( this.Name, toExamine );
            // Count the lower-cased occurrence, e.g. 'surname'
            if( this.Name.ToLower() != this.Name )
                total += CountOccurrences( this.Name.ToLower(), toExamine );
            return total;
        }

        /// <summary>
        /// Extra characters the wildcard may add after substitution. Example: MaxLength 30 and Name
        /// "SURNAME" (7) gives 23; the result is negative when MaxLength is less than the name
        /// length.
        /// </summary>
        public int NettWildCardLength
        {
            get
            { 
                return (MaxLength - this.Name.Length);
            }
        }
    
        // Counts the number of times 'toFind' appears in the string 'toExamine'.
        private int CountOccurrences( string toFind, string toExamine )
        {
            int pos = 0;
            int occurrences = 0;
            // An empty toExamine returns 0 without searching.
            while( pos < toExamine.Length )
            {
                int foundAtIndex = toExamine.IndexOf( toFind, pos );
                if( foundAtIndex == -1 )
                {
                    break;
                }
                occurrences++;
                // Resumes after the match, so overlapping matches are not counted: "AA" in "AAA"
                // counts once.
                pos = foundAtIndex + toFind.Length;
            }
            return occurrences;
        }
    }

}
