using System;
using System.Text;

namespace Talvenia.Security
{
    /// <summary>
    /// Summary description for ValidationErrors.
    /// </summary>
    public class ValidationErrors : System.Collections.CollectionBase
    {
        public ValidationErrors()
        {
        }

        /// <summary>
        /// Casts on read, so a non-ValidationError item in List throws InvalidCastException here.
        /// </summary>
        public ValidationError this[int index]
        {
            get
            {
                return (ValidationError)List[index];
            }
        }

        public void Add(ValidationError validationError)
        {
            List.Add(validationError);
        }

        public void Add(string validationMessage)
        {
            List.Add(new ValidationError(validationMessage));
        }
        /// <summary>
        /// Out-of-range indexes are ignored rather than throwing.
        /// </summary>
        public void Remove(int index)
        {
            if (index >=0 && index < Count) List.RemoveAt(index);
        }

        /// <summary>
        /// Joins messages with a space and a newline, skipping null messages. Example: "A", "B"
        /// gives "A \r\nB" on Windows.
        /// </summary>
        public string GenerateReadableString()
        {
            StringBuilder strList = new StringBuilder();
            ValidationError errObj;
            for(int index = 0; index < List.Count; index++)
            {
                errObj = (ValidationError) List[index];
                if (errObj.Message != null)
                {
                    // Tests the list position, so if the first message is null the second still
                    // gets a leading separator.
                    if (index > 0)
                    {
                        strList.Append(" ");
                        strList.Append(System.Environment.NewLine);
                    }
                    strList.Append(errObj.Message);
                }
            }
            return strList.ToString();
        }
    }
}
