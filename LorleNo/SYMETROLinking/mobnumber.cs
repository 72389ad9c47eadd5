/*
 * Plain data holder with five string auto-properties for a mobile number record, with no
 * validation or logic of its own.
 */
namespace LorleNo.SYMETROLinking
{
    // Used to store fields related to the SYMETRO Mobile Numbers
    public class MobNumber
    {
        public string SCM
        {
            get;
            set;
        }

        public string SYMETROMobNo
        {
            get;
            set;
        }


        public string Location
        {
            get;
            set;
        }

        public string Main
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as string rather than bool, so callers set and read its text as is.
        /// </summary>
        public string isSCValid
        {
            get;
            set;
        }
    }
}
