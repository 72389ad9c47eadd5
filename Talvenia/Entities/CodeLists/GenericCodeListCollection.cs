using System;
using System.Data;
using System.Windows.Forms;

namespace Talvenia.Entities.CodeLists
{
	/// <summary>
	/// Summary description for CodeListCollection.
	/// </summary>
    public class GenericCodeListCollection : System.Collections.CollectionBase
	{
		public GenericCodeListCollection ()
		{}

		/// <summary>
		/// Requires "CCLIndex" and "Text" columns and throws ApplicationException naming the
		/// missing one. Each CCLIndex is parsed from text, so a DBNull or non-integer value throws
		/// FormatException.
		/// </summary>
		public GenericCodeListCollection(DataTable codeListFromDatabase)
		{
            // column names from the database
            if (codeListFromDatabase.Columns["CCLIndex"] == null)
            {
                throw new ApplicationException("CCLIndex database id column missing");
            }
            if (codeListFromDatabase.Columns["Text"] == null)
            {
                throw new ApplicationException("Text descriptive column missing");
            }

            for( int index = 0; index < codeListFromDatabase.Rows.Count ; index++)
            {
                this.Add(new GenericCodeListItem(Convert.ToInt32(codeListFromDatabase.Rows[index]["CCLIndex"].ToString()), 
                                          codeListFromDatabase.Rows[index]["Text"].ToString()));
            }
		}
		 
        public GenericCodeListItem this[int index]
        {
            get
            {
                return ((GenericCodeListItem)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(GenericCodeListItem genericCodeListItem)
        {
            List.Add ( genericCodeListItem );
        }

        /// <summary>
        /// Private, so callers cannot remove items. Out-of-range indexes are ignored.
        /// </summary>
        private void Remove(int index)
        {
            if (index >=0 && index < Count) List.RemoveAt(index) ;
        }

		/// <summary>
		/// Returns the first match; an unknown id gives an empty string, not null.
		/// </summary>
		public string FindDescription(int databaseID)
		{
			for (int index = 0; index < this.Count; index ++)
			{
				if (this[index].DatabaseID == databaseID)
				{
					return this[index].Description;
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the position of the first match, or -1 if there is none.
		/// </summary>
		public int SelectedIndexOf(int databaseID)
		{
			for (int index = 0; index < this.Count; index ++)
			{
				if (this[index].DatabaseID == databaseID)
				{
					return index;
				}
			}
			return -1;
		}
    }
}
