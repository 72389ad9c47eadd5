using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetMedicalConditionQuery : IDefineASIMSQuery<IList<MedicalCondition>>
    {
        /// <summary>
        /// Returns an IList of MedicalCondition objects containing information about Medical Condition recorded within SYMETRO.
        /// </summary>
        /// <returns>The Medical Conditions held within SYMETRO.</returns>

        public IList<MedicalCondition> Execute()
        {
            // Only an Active value of exactly "T" counts as active; a missing or other value gives
            // an inactive condition.
            var mConditions = SymetroGateway.DataInterface.GetMedicalConditions().ToXDocument();
                return
                (from item in mConditions.Descendants("MedicalConditions").Descendants("MedicalCondition")
                 select new MedicalCondition
                 {
                     MisID = item.ToNonNullString("MedicalConditionID"),
                     Code = item.ToNonNullString("Code"),
                     Description = item.ToNonNullString("Description"),
                     IsActive = item.ToNonNullString("Active") == "T"
                 }).ToList();
        }
    }
}
