/*
 * Imports timetable data by loading subjects, rooms, periods, classes, class rooms, class students
 * and class supervisors from both the MIS source and the Talvenia store. It then compares each
 * entity type on its own to produce sync actions. Process hands the two loaders to the base
 * GetData, and CompareData filters the two shared lists by type. TalveniaData and SymetroData are
 * filled by the loaders and read by CompareData and SymetroDataToCsv, so loading has to happen
 * before either is called.
 */
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Entities;
using Talvenia.MIS.Importer.DataAccess;
using Talvenia.MIS.SyncGateway;
using ImportSettingsExtensions = Talvenia.MIS.ExtensionMethods.ImportSettingsExtensions;

namespace Talvenia.MIS.Importer.Areas
{
    public class Timetables : ImportArea
    {
        public Timetables(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            Name = "Timetables";
        }

        /// <summary>
        /// True when curriculum timetable reading is switched on, with a null setting counting as
        /// off, or when DeleteContacts is set. In the latter case GetSYMETROData leaves the MIS
        /// side empty.
        /// </summary>
        public override bool ShouldExecute
        {
            get
            {
                return
                    (ImportSession.ImportSettings.ReadCurricTimetable ?? false) || ImportSettingsExtensions.DeleteContacts(ImportSession.ImportSettings);
            }
        }

        public override string ExecuteMessage
        {
            get
            {
                return GetExecutionMessage(ImportSession.IsOlrEnabled, ShouldExecute);
            }
        }

        /// <summary>
        /// Loads both sides through GetData with this area's two loaders, checks for cancellation,
        /// then returns the actions built by CompareData.
        /// </summary>
        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            GetData(ImportSession.Options, GetSYMETROData, GetTalveniaData);

            CheckCancellation();

            return CompareData();
        }

        /// <summary>
        /// The `is` filters split the mixed lists so each Compare call sees a single type, named by
        /// its third argument. Subjects, rooms and periods share one TalveniaEntityToActionHandler,
        /// and the four class-related types share one TimetableClassToActionHandler. Results are
        /// appended in call order, so subject actions come first and supervisor actions last.
        /// </summary>
        private IEnumerable<SyncAction> CompareData()
        {
            var compareResults = new List<SyncAction>();

            //TimetableSubject
            var timetableSubjectHandler = new TalveniaEntityToActionHandler();
            compareResults.AddRange(
                timetableSubjectHandler.Compare(TalveniaData.Where(x => x is TimetableSubject).ToList(),
                                                SymetroData.Where(x => x is TimetableSubject).ToList(),
                                                typeof(TimetableSubject)));

            //TimetableRoom
            compareResults.AddRange(
                timetableSubjectHandler.Compare(TalveniaData.Where(x => x is TimetableRoom).ToList(),
                                                SymetroData.Where(x => x is TimetableRoom).ToList(),
                                                typeof(TimetableRoom)));

            //timetable period
            compareResults.AddRange(
                timetableSubjectHandler.Compare(TalveniaData.Where(x => x is TimetablePeriod).ToList(),
                                                SymetroData.Where(x => x is TimetablePeriod).ToList(),
                                                typeof(TimetablePeriod)));

            //TimetableClass
            var timetableClassHandler = new TimetableClassToActionHandler();
            compareResults.AddRange(
                timetableClassHandler.Compare(TalveniaData.Where(x => x is TimetableClass).ToList(),
                                                SymetroData.Where(x => x is TimetableClass).ToList(),
                                                typeof(TimetableClass)));
            
            //TimetableClassRoom
            compareResults.AddRange(
                timetableClassHandler.Compare(TalveniaData.Where(x => x is TimetableClassRoom).ToList(),
                                                SymetroData.Where(x => x is TimetableClassRoom).ToList(),
                                                typeof(TimetableClassRoom)));

            //TimetableClassStudent
            compareResults.AddRange(
                timetableClassHandler.Compare(TalveniaData.Where(x => x is TimetableClassStudent).ToList(),
                                                SymetroData.Where(x => x is TimetableClassStudent).ToList(),
                                                typeof(TimetableClassStudent)));

            //TimetableClassSupervisor
            compareResults.AddRange(
                timetableClassHandler.Compare(TalveniaData.Where(x => x is TimetableClassSupervisor).ToList(),
                                                SymetroData.Where(x => x is TimetableClassSupervisor).ToList(),
                                                typeof(TimetableClassSupervisor)));

            // No cancellation check sits between the seven comparisons; this one follows them all.
            CheckCancellation();

            return compareResults;
        }

        /// <summary>
        /// Starts from a new list on each call, so data from an earlier load is dropped. A
        /// cancellation check comes before every fetch except the class-room one, and nothing is
        /// added until every fetch has returned.
        /// </summary>
        private void GetTalveniaData()
        {
            TalveniaData = new List<TalveniaDataObject>();

            CheckCancellation();
            var timetableSubjects = TalveniaDataAccess.GetTimetableSubjects();
            CheckCancellation();
            var timetableRooms = TalveniaDataAccess.GetTimetableRooms();
            CheckCancellation();
            var timetableClasses = TalveniaDataAccess.GetTimetableClasses();
            CheckCancellation();
            var timetableStudentClasses = TalveniaDataAccess.GetTimetableClassStudents();
            CheckCancellation();
            var timetableSupervisorClasses = TalveniaDataAccess.GetTimetableClassSupervisors();
            CheckCancellation();
            var timetablePeriods = TalveniaDataAccess.GetTimetablePeriods();
            CheckCancellation();
            var timetableClassRoom = TalveniaDataAccess.GetTimetableClassRooms();

            // The add order differs from the fetch order, which does not matter to CompareData
            // because it filters by type.
            TalveniaData.AddRange(timetableSubjects);
            TalveniaData.AddRange(timetableRooms);
            TalveniaData.AddRange(timetableClasses);
            TalveniaData.AddRange(timetablePeriods);
            TalveniaData.AddRange(timetableClassRoom);
            TalveniaData.AddRange(timetableStudentClasses);
            TalveniaData.AddRange(timetableSupervisorClasses);
        }

        private void GetSYMETROData()
        {
            SymetroData = new List<TalveniaDataObject>();

            // With DeleteContacts set, no MIS data is read and SymetroData stays empty, so every
            // comparison runs against an empty MIS side.
            if (ImportSettingsExtensions.DeleteContacts(ImportSession.ImportSettings))
                return;

            //get timetable subjects
            var timetableSubjects = MisDataAccess.GetTimetableSubjects();
            CheckCancellation();

            var timetableRooms = MisDataAccess.GetTimetableRooms();
            CheckCancellation();

            // One structure call supplies five lists: student classes, periods, classes,
            // supervisors and rooms. No cancellation check follows it before the lists are added.
            var timetableStructure = MisDataAccess.GetTimetableStructure();

            SymetroData.AddRange(timetableSubjects);
            SymetroData.AddRange(timetableRooms);
            SymetroData.AddRange(timetableStructure.StudentClasses);
            SymetroData.AddRange(timetableStructure.Periods);
            SymetroData.AddRange(timetableStructure.Classes);
            SymetroData.AddRange(timetableStructure.Supervisors);
            SymetroData.AddRange(timetableStructure.Rooms);
        }

        /// <summary>
        /// Adds one CSV text per timetable type to the base export, keyed by type. Dictionary.Add
        /// throws if the base result already holds one of these keys. With DeleteContacts set, each
        /// entry is built from an empty sequence.
        /// </summary>
        public override Dictionary<System.Type,string> SymetroDataToCsv()
        {
            var csv = base.SymetroDataToCsv();

            csv.Add(typeof(TimetableSubject), SymetroData.Where(x => x is TimetableSubject).ToCsv());
            csv.Add(typeof(TimetableRoom), SymetroData.Where(x => x is TimetableRoom).ToCsv());
            csv.Add(typeof(TimetableClassStudent), SymetroData.Where(x => x is TimetableClassStudent).ToCsv());
            csv.Add(typeof(TimetablePeriod), SymetroData.Where(x => x is TimetablePeriod).ToCsv());
            csv.Add(typeof(TimetableClass), SymetroData.Where(x => x is TimetableClass).ToCsv());
            csv.Add(typeof(TimetableClassSupervisor), SymetroData.Where(x => x is TimetableClassSupervisor).ToCsv());
            csv.Add(typeof(TimetableClassRoom), SymetroData.Where(x => x is TimetableClassRoom).ToCsv());

            return csv;
        }
    }
}
