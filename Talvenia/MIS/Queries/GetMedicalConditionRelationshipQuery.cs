/*
 * Reads the links between people and medical conditions from the data interface as XML and maps
 * each PersonMedicalCondition element under PersonMedicalConditions to a
 * MedicalConditionPersonDetail, with the condition ID as MisRecordId and the person ID as
 * MisPersonId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Queries
{
    public class GetMedicalConditionRelationshipQuery :IDefineASIMSQuery<List<MedicalConditionPersonDetail>>
    {
        public List<MedicalConditionPersonDetail> Execute()
        {
            // An empty InformationReceivedOn becomes null; any other value is parsed by
            // Convert.ToDateTime using the current culture, so text that culture cannot parse
            // throws FormatException.
            return SymetroGateway.DataInterface.GetMedicalConditionsForPersons().ToXDocument()
                                                                   .Descendants("PersonMedicalConditions").Descendants("PersonMedicalCondition")
                                                                   .Select(item => new MedicalConditionPersonDetail
                                                                   {
                                                                       MisRecordId = item.ToNonNullString("MedicalConditionID"),
                                                                       MisPersonId = item.ToNonNullString("PersonID"),
                                                                       InformationReceivedOn = item.ToNonNullString("InformationReceivedOn") == ""?(DateTime?)null:Convert.ToDateTime(item.ToNonNullString("InformationReceivedOn"))    
                                                                   })
                                                                   .ToList();                       
        }
    }
}
