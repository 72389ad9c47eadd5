/*
 * Import area for medical conditions, run when student details are read. Process loads conditions
 * for the selected students from the MIS and all conditions from Talvenia, then compares them in
 * two passes: MedicalCondition objects with one handler, and MedicalConditionPersonDetail records
 * with a handler built around the MedicalConditionId key. The two action lists are returned with
 * condition actions first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.Importer.Areas
{
    public class MedicalConditions : ImportArea
    {
        public MedicalConditions(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log) : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "MedicalConditions";
        }

        public override bool ShouldExecute
        {
            get { return ImportSession.ImportSettings.ReadStudentDetails ?? false; }
        }

        public override string ExecuteMessage
        {
            get { return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute); }
        }

        public override IEnumerable<SyncAction> Process(ImportData importData)
        {

            GetData(ImportSession.Options,
             () =>
             {
                 // Only students are passed on, by their MisID, so members with other roles get no
                 // conditions loaded.
                 List<Member> studentIdsOnly = importData.SymetroSelectedMembers.Where(x => x.Role == Roles.Student).ToList();

                 SymetroData = MisDataAccess.GetMedicalConditions(studentIdsOnly.Select(x => x.MisID)).ToList();
             },
            () => TalveniaData = TalveniaDataAccess.GetMedicalConditions());

            CheckCancellation();

            var medicalConditionHandler = new TalveniaEntityToActionHandler();
            // Both lists are narrowed to MedicalCondition objects so the person details held in
            // the same lists stay out of this comparison.
            IList<SyncAction> medicalConditionSyncActions = medicalConditionHandler.Compare(TalveniaData.Where(x => x is MedicalCondition).ToList(), SymetroData.Where(x => x is MedicalCondition).ToList(), typeof(MedicalCondition));

            var medicalConditionPersonHandler = new IgnoreForeignKeysHandler("MedicalConditionId");
            // Unlike the pass above, the whole mixed lists go to this handler, together with the
            // MedicalConditionPersonDetail type and the key name MedicalConditionId.
            IList<SyncAction> medicalConditionPersonSyncActions = medicalConditionPersonHandler.Compare(TalveniaData, SymetroData, typeof(MedicalConditionPersonDetail));

            // Condition actions come before person-detail actions in the result.
            return medicalConditionSyncActions.Concat(medicalConditionPersonSyncActions);
        }

        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            Dictionary<Type, string> dict = base.SymetroDataToCsv();

            dict.Add(typeof(MedicalCondition), SymetroData.Where(x => x is MedicalCondition).ToCsv());
            // Each type gets its own CSV entry; Add throws if the base dictionary already has
            // either key.
            dict.Add(typeof(MedicalConditionPersonDetail), SymetroData.Where(x => x is MedicalConditionPersonDetail).ToCsv());

            return dict;
        }
    }
}
