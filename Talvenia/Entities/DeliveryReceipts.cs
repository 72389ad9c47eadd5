/*
 * Holds one delivery receipt as public fields, with StatusID derived from Status.
 */
using System;

#region TalveniaObjects

using Talvenia.General;

#endregion
namespace Talvenia.Entities
{
	/// <summary>
    /// Summary description for DeliveryReceipt.
	/// </summary>
	public class DeliveryReceipts
		{
        public DeliveryReceiptType ReceiptType;

		public int SMSSupplierID;

		public long CustomerID;

		public long OrderID;

		public string returnIDGuid;

		public string Status;

		public string StatusFailure;

		/// <summary>
		/// For a Status starting with "0x" or "Ox", returns the four characters after the prefix,
		/// so "0x1A2B" gives "1A2B"; a Status of one or two characters is returned as it is, and
		/// anything else gives an empty string.
		/// </summary>
		public string StatusID
		{
			get
			{
				if (Status.StartsWith("Ox") || Status.StartsWith("0x")) 
				{
					return Status.Substring(2, 4);
				}
				else
				{
					if (Status.Length==1 || Status.Length==2)
					{
						return Status;
					}
					else
					{
						return "";
					}
				}
			}
		}

		public DateTime DateAndTime = new DateTime(1800,1,1);

		public long NBMessage;
            
		public long MobileNotification;
          
		public long MessageID;

        public string MSISDN;

        public string LogErrorDescription;

		public DeliveryReceipts()
		{
		}
	}
}
