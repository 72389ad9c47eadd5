/*
 * Holds medical conditions and, as a separate list, the records that link each condition to a
 * person.
 */
namespace Talvenia.MIS.Entities
{
    using System.Collections.Generic;
    using Talvenia.MIS.SyncGateway;

    public class MisMedicalCondition
    {
        #region Properties

        public IList<MedicalCondition> MedicalCondition { get; set; }

        public List<MedicalConditionPersonDetail> MedicalConditionRelationship { get; set; }

        #endregion Properties
    }
}
