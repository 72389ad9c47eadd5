using System;
using BravoNix.Entities;
using System.Web.Services.Protocols;
using Talvenia.General;


namespace Talvenia.Messages
{
    #region WildCards

    /// <summary>
    /// Used to detect if messages from SYMETRO contain any invalid wilcards
    /// </summary>
    [Serializable]
    public class WildCardStrings : System.Collections.CollectionBase
    {
        /// <summary>
        /// With false the collection starts empty, and CheckForWildCards then always returns false.
        /// </summary>
        public WildCardStrings(bool prePopulateWithDefaults)
        { //initialisation for the collection
            if (prePopulateWithDefaults)
            {
                this.Add("$SchoolMember$", true, true);
                this.Add("$Forename$", true, true);
                this.Add("$Surname$", true, true);
                this.Add("$SentDate$", true, true);
                this.Add("$RegGroup$", true, true);
                this.Add("$YearGroup$", true, true);
                this.Add("$he/she$", true, true);
                this.Add("$him/her$", true, true);
                this.Add("$ParentalSalutation$", true, true);
                this.Add("$son/daughter$", true, true);
                this.Add("$his/hers$", true, true);
                this.Add("$his/her$", true, true);
                this.Add("$.He/She$", true, true);
                this.Add("$.His/Her$", true, true);
            }
        }

        public WildCard this[int index]
        {
            get
            {
                return (WildCard)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(string wildCard, bool availableForSMS, bool availableForEmail)
        {
            List.Add(new WildCard(wildCard, availableForSMS, availableForEmail));
        }

        public void Add(WildCard wildCard)
        {
            List.Add(wildCard);
        }

        public void Remove(int index)
        {
            if (index >= 0 && index < Count)
                List.RemoveAt(index);
        }

        /// <summary>
        /// Searches the string provided for any wildcards included within the collection of wildcards instatiated within the class
        /// Used to detect invalid wildcards in messages
        /// </summary>
        /// <param name="messageBodyToCheck">Incoming message</param>
        /// <returns>Returns true if it detects a match</returns>
        public bool CheckForWildCards(string messageBodyToCheck)
        {
            for (int wildCard = 0; wildCard < this.Count; wildCard++)
            {//loop over all wildcards we know about
                // Stops at the first known wildcard found, so order in the collection does not
                // change the result.
                if (this[wildCard].Occurrences(messageBodyToCheck) > 0)
                {//do we have any instances of the one we're looking at in this string
                    return true; //yes it contains a wildcard
                }
            }
            return false; //no, it doesn't.
        }
        /// <summary>
        /// Method for calculating the gross length of a supplied message
        /// </summary>
        /// <param name="toExamine">Examines an updated message for length</param>
        /// <param name="deviceType">sms or email</param>
        /// <param name="makeSMSCharAdjustment">Set to 2 for SMSs with accented characters</param>
        /// <returns>Returns the gross length of the message</returns>
        public int GetMessageLength(String toExamine, Devices deviceType, bool makeSMSCharAdjustment)
        {
            int messageLength;


            // When set, SMSEncodingVerifier measures the length instead of string.Length.
            if (makeSMSCharAdjustment)//specific for SMS
                messageLength = SMSEncodingVerifier.GetVerifier.GetLength(toExamine);
            else
                messageLength = toExamine.Length;

            for (int currentWildCard = 0; currentWildCard < this.Count; currentWildCard++)
            {//loop over all wildcards we know about
                messageLength += (this[currentWildCard].Occurrences(toExamine) * this[currentWildCard].NettWildCardLength);
            }
            return messageLength;
        }
        /// <summary>
        /// Used to generate a message preview, to allow editing of the message in-situ
        /// Always replaces the lower case version with the sample data as well
        /// </summary>
        /// <param name="toExamine"></param>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public string SampleDataPreview(String toExamine, Devices deviceType)
        {
            string returnString = toExamine;

            for (int currentWildCard = 0; currentWildCard < this.Count; currentWildCard++)
            {//loop over all wildcards we know about

                // proceed only if message is of the correct type the message is available
                // this is also invoked when user types in a message body
                if ((deviceType == Devices.sms && this[currentWildCard].AvailableForSMS) ||
                    (deviceType == Devices.email && this[currentWildCard].AvailableForEmail))
                {
                    //Strings we are going to work on.
                    string toFind = this[currentWildCard].Name;//$Forename$
                    string replaceWith = this[currentWildCard].SampleData;//Daisy  


                    returnString = returnString.EditReplace(toFind, replaceWith, true);
                    // now do the same for any lower case version of the wild card

                    // convert toFind to lower case
                    toFind = toFind.ToLower();
                    returnString = returnString.EditReplace(toFind, replaceWith, true);

                }

            }
            return returnString;
        }
        
        /// <summary>
        /// Updates every wildcard with this exact, case-sensitive name; an unknown name changes
        /// nothing.
        /// </summary>
        public void ResetSampleDataForWildcard( string wildCardName, string replacementSampleData )
        {
            foreach( WildCard wildcard in this )
            {
                if ( wildcard.Name == wildCardName )
                    wildcard.SampleData = replacementSampleData;
            }
        }
    }
    #endregion
}
