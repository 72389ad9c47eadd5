/*
 * Holds three static lookup collections (address types, national identities and Welsh-speaking
 * options) loaded together from one DataSet by Populate. The getters return the cached instances.
 * The address-type filters build a fresh subset on every call by matching the type code.
 */
using System.Data;
using System.Data.SqlClient;
using SYMETRO.Data;
using Cache = SYMETRO.Data.Cache;

namespace SYMETRO.Entities
{
    public class FeesPersonCache
    {
        /// <summary>
        /// Table positions in the DataSet given to Populate, so the tables must arrive in this
        /// order.
        /// </summary>
        const int ADDRESS_TYPES = 0;
        const int TABLE_NAT_IDENTITY = 1;
        const int TABLE_SPEAK_WELSH = 2;
        /// <summary>
        /// Set at the start of Populate, before any collection is built.
        /// </summary>
        private static bool initialised = false;

        private static AddressTypes addressTypes;
        private static NationalIdentitys nationalIdentitys;
        private static SpeakWelshs speakWelshs;

        public static bool Initialised
        {
            get
            {
                return initialised;
            }
        }

        public static AddressTypes AddressTypes
        {
            get
            {
                return addressTypes;
            }
        }
        public static NationalIdentitys NationalIdentitys
        {
            get
            {
                return nationalIdentitys;
            }
        }
        public static SpeakWelshs SpeakWelshs
        {
            get
            {
                return speakWelshs;
            }
        }

        public static AbstractCollection GetAddressTypes()
        {
            return FeesPersonCache.AddressTypes;
        }
        /// <summary>
        /// These per-role getters return a new filtered collection on every call, never the cached
        /// one.
        /// </summary>
        public static AbstractCollection GetAddressTypesforStudent()
        {
            return GetStudentAddressTypes();
        }
        public static AbstractCollection GetAddressTypesforAgent()
        {
            return GetAgentAddressTypes();
        }
        public static AbstractCollection GetAddressTypesforContact()
        {
            return GetContactAddressTypes();
        }
		public static AbstractCollection GetAddressTypesforStaff()
        {
            return GetStaffAddressTypes();
        }
        public static AbstractCollection GetNationalIdentitys()
        {
            return FeesPersonCache.NationalIdentitys;
        }
        public static AbstractCollection GetSpeakWelshs()
        {
            return FeesPersonCache.SpeakWelshs;
        }
        
        /// <summary>
        /// Replaces all three collections each time it is called.
        /// </summary>
        public static void Populate(DataSet dataSet)
        {
            initialised = true;

            addressTypes = new AddressTypes(dataSet.Tables[ADDRESS_TYPES]) ;
            nationalIdentitys = new NationalIdentitys(dataSet.Tables[TABLE_NAT_IDENTITY]);
            speakWelshs = new SpeakWelshs(dataSet.Tables[TABLE_SPEAK_WELSH]);
        }

        /// <summary>
        /// Keeps codes H, O and T, compared exactly and case-sensitively. Before Populate,
        /// AddressTypes is null and the foreach throws NullReferenceException. The same holds for
        /// the filters below.
        /// </summary>
        private static AbstractCollection GetStudentAddressTypes()
        {
            AddressTypes studentAddressTypes = new AddressTypes();
            foreach (AddressType addressType in AddressTypes)
            {
                if ((addressType.CodeAttribute.Value == "H") || (addressType.CodeAttribute.Value == "O") || (addressType.CodeAttribute.Value == "T"))
                {
                    studentAddressTypes.Add(addressType);
                }
            }
            return studentAddressTypes;
        }
        /// <summary>
        /// Keeps only code H, as the staff filter does.
        /// </summary>
        private static AbstractCollection GetAgentAddressTypes()
        {
            AddressTypes AgentAddressTypes = new AddressTypes();
            foreach (AddressType addressType in AddressTypes)
            {
                if ((addressType.CodeAttribute.Value == "H"))
                {
                    AgentAddressTypes.Add(addressType);
                }
            }
            return AgentAddressTypes;
        }

		private static AbstractCollection GetStaffAddressTypes()
		{
			AddressTypes StaffAddressTypes = new AddressTypes();
			foreach (AddressType addressType in AddressTypes)
			{
				if ((addressType.CodeAttribute.Value == "H"))
				{
					StaffAddressTypes.Add(addressType);
				}
			}
			return StaffAddressTypes;
		}

        /// <summary>
        /// Keeps codes H and W.
        /// </summary>
        private static AbstractCollection GetContactAddressTypes()
        {
            AddressTypes contactAddressTypes = new AddressTypes();
            foreach (AddressType addressType in AddressTypes)
            {
                if ((addressType.CodeAttribute.Value == "H") || (addressType.CodeAttribute.Value == "W"))
                {
                    contactAddressTypes.Add(addressType);
                }
            }
            return contactAddressTypes;
        }
    }
}
