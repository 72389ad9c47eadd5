/*
 * Keeps fee errors for one information domain and builds a single XML save payload, with each
 * error writing into a shared parameter.
 */
using System.Collections;
using SYMETRO.DataAccess;

namespace SYMETRO.Entities
{
	public class FeesErrors : ListAttribute
	{
        public FeesErrors(InformationDomainEnum domain)
            : base(domain)
        {
        }

        public void Add(FeesError error)
        {
            Value.Add(error);
        }
        public FeesError Item(int itemIndex)
        {
            // Returns null, not an exception, when the stored element is not a FeesError.
            return Value[itemIndex] as FeesError;
        }

        public string GetSaveXMLContent()
        {
            DatabaseXMLParameter parameter = new DatabaseXMLParameter();
            // The typed loop variable casts each element, so a stored non-FeesError throws here.
            foreach (FeesError data in Value)
            {
                data.BuildSaveXML(parameter);
            }
            // Runs only after every error has been written, using FeesError's save column names.
            return parameter.XMLContent(FeesError.GetSaveXMLColumnNames());
        }

        protected override System.Collections.IList createEmptyList()
        {
            return new System.Collections.ArrayList();
        }
	}// end FeesErrors
}// end .. SYMETRO.Entities
