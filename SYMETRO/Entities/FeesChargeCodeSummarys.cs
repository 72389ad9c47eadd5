/*
 * List attribute of FeesChargeCodeSummary rows that also builds the save XML for the entries that
 * changed.
 */
using System.Collections;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
    public class FeesChargeCodeSummarys : ListAttribute
    {
        #region Constructors
        public FeesChargeCodeSummarys() : base()
        {
        }        

        public FeesChargeCodeSummarys(DataTable dataTable)
            : base()
        {
            Populate(dataTable);
        }

        /// <summary>
        /// Both Populate overloads append without clearing, so calling them on a filled list adds
        /// to what is already there.
        /// </summary>
        public void Populate(DataRow dataRow)
        {
            Value.Add(new FeesChargeCodeSummary(dataRow));
        }

        public void Populate(DataTable dataTable)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Value.Add(new FeesChargeCodeSummary(dataRow));
            }

        }
        #endregion

        #region Data Management
        protected override bool isChanged()
        {
            return base.isChanged();
        }

        public virtual string GetSaveXMLContent(DatabaseXMLParameter xmlParameter)
        {
            // Only entries whose Changed returns true are written. If none changed, XMLContent is
            // still called with the column names.
            foreach (FeesChargeCodeSummary code in Value)
            {
                bool changed = code.Changed();
                if (changed)
                {
                    code.GenerateXML(xmlParameter);
                }
            }
            return xmlParameter.XMLContent(FeesChargeCodeSummary.GetXMLColumnNames());
        }
        #endregion

        /// <summary>
        /// The backing store for Value is a plain ArrayList.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }
    }
}
