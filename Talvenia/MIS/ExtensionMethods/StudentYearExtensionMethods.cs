/*
 * Builds per-student data-presence samples, one Sample per student for each data area, carrying
 * the student's MisId, year group and whether any data was found for that area. Behaviour,
 * achievement, assessment and detention share one pattern: every MisId is parsed with int.Parse,
 * the whole batch goes to a single SymetroGateway check, and the returned ids are matched back as
 * invariant-culture strings. Dinner money and curriculum timetables make one bulk fetch and match
 * in memory, while exam timetables and reports query once per student. Every method builds its
 * list before returning, so all lookups run at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.Entities;
using Talvenia.MIS.SyncGateway;
using Talvenia.MIS.Entities.DataSampler;
using Talvenia.MIS.Queries;
using Talvenia.MIS.ExtensionMethods;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class StudentYearExtensionMethods
    {
        /// <summary>
        /// Creates Sample information for the supplied students in respect of behaviour information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetBehaviourSample(this IList<StudentYear> studentsToGetSamplesFor)
        {
            // The MisId selector is lazy, so a non-numeric MisId throws FormatException only when
            // the gateway enumerates the ids.
            List<int> result =
                SymetroGateway.DataInterface.CheckBehavioursPresentThisAcademicYear(studentsToGetSamplesFor.Select(a => { return int.Parse(a.MisId); }));

            // Matching compares strings, so a MisId such as "042" is sent as 42 but compared as
            // "42" and is reported as absent; one sample is produced per input student, duplicates
            // included.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = result.Any(a => a.ToString(System.Globalization.CultureInfo.InvariantCulture) == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.Behaviour, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();

        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of DinnerMoney information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetDinnerMoneySample(this IList<StudentYear> studentsToGetSamplesFor, SymetroCredentials credentials)
        {
            //Identify students who have had dinner money activity over the previous 7 days
            DinnerMoneyData data =
                new Talvenia.MIS.Importer.DataAccess.SymetroDataAccess(credentials, null).GetDinnerMoneyData(studentsToGetSamplesFor.Select(a => new Member() { MisID = a.MisId, Role = Roles.Student }).ToList(),7, 1000);

            // MisIDs are compared as strings with no parsing, so only students with an exact MisID
            // match in the meal purchase history count as having data.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = data.SymetroDinnerMoneyMealPurchaseHistory.Any(a => a.MisID == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.DinnerMoney, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();
 
        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of Exam Timetable information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetExamTimetableSampleData(this IList<StudentYear> studentsToGetSamplesFor)
        {
            // Builds the list in a loop because each student needs its own timetable query.
            List<Sample> result = new List<Sample>();
            // Throws InvalidOperationException from First if no season is flagged as default; the
            // chosen season applies to every student.
            int defaultSeason = new GetDefaultAndFutureExamSeasonsQuery().Execute().First(a => a.DefaultSeason).SeasonID;
            foreach (StudentYear student in studentsToGetSamplesFor)
            {
                string AMorPM;
                // A null result from the query counts as no data, because null compared to true is
                // false.
                bool dataPresent = (new List<int> { int.Parse(student.MisId) }.GetExamTimetablesForStudents(defaultSeason, out AMorPM, null, true))?.Any() == true;
                // One sample is added per student, in input order.
                result.Add(new Sample() { DataArea = MisDataAreaEnum.ExamTimetables, IsDataPresent = dataPresent, SampleMisID = student.MisId, SampleYearGroup = student.YearGroup });
            }

            return result;

        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of Curriculum Timetable information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetCurriculumTimetableSampleData(this IEnumerable<StudentYear> studentsToGetSamplesFor)
        {
            // Week number for snapshot purposes only is always 1
            Entities.MisTimetableStructure result = new GetTimetableStructureQuery(DateTime.Today, 1).Execute();

            // A single timetable structure for today, week 1, is fetched once and every student is
            // checked against its StudentClasses by MisRecordId.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = result.StudentClasses.Any(a => a.MisRecordId == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.CurriculumTimetables, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();

        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of Achievement information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetAchievementSample(this IList<StudentYear> studentsToGetSamplesFor)
        {
            // Same batch pattern as behaviour: one gateway call covers all parsed MisIds.
            List<int> result =
                SymetroGateway.DataInterface.CheckAchievementsPresentThisAcademicYear(studentsToGetSamplesFor.Select(a => { return int.Parse(a.MisId); }));

            // A student is present only if the gateway returned its numeric id, for example MisId
            // "15" matches a returned 15.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = result.Any(a => a.ToString(System.Globalization.CultureInfo.InvariantCulture) == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.Achievement, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();

        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of Assessment information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetAssessmentDataSample(this IList<StudentYear> studentsToGetSamplesFor)
        {
            // Assessment check for the current academic year, batched across all students.
            List<int> result =
                SymetroGateway.DataInterface.CheckAssessmentDataPresentThisAcademicYear(studentsToGetSamplesFor.Select(a => { return int.Parse(a.MisId); }));

            // Same invariant-culture string match as the behaviour and achievement samples.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = result.Any(a => a.ToString(System.Globalization.CultureInfo.InvariantCulture) == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.Assessment, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();

        }

        /// <summary>
        /// Creates Sample information for the supplied students in respect of Detention information
        /// stored in Symetro
        /// </summary>
        public static IEnumerable<Sample> GetDetentionDataSample(this IList<StudentYear> studentsToGetSamplesFor)
        {
            // Unlike the other batch checks, the ids are materialised with ToList before the call,
            // so a bad MisId throws here rather than inside the gateway.
            List<int> result =
                SymetroGateway.DataInterface.CheckDetentionDataPresentThisAcademicYear(studentsToGetSamplesFor.Select(a => { return int.Parse(a.MisId); }).ToList());

            // Each student is marked present when its id appears among those with detention data.
            return studentsToGetSamplesFor.Select(student =>
            { return new { student = student, dataPresent = result.Any(a => a.ToString(System.Globalization.CultureInfo.InvariantCulture) == student.MisId) }; })
                .Select(a => { return new Sample() { DataArea = MisDataAreaEnum.Detentions, IsDataPresent = a.dataPresent, SampleMisID = a.student.MisId, SampleYearGroup = a.student.YearGroup }; })
                .ToList();

        }


        /// <summary>
        /// Creates Sample information for the supplied students in respect of am/profile report information
        /// </summary>
        public static IEnumerable<Sample> GetProfileAndAmReportSample(this IEnumerable<StudentYear> studentsToGetSamplesFor)
        {
            // Gets two samples per student, so an input of 5 students yields 10 samples.
            List<Sample> result = new List<Sample>();

            // One proxy is created up front and shared by every per-student lookup.
            DocumentServer.DocumentServerProxy dsProxy=new DocumentServer.DocumentServerProxy();

            foreach (StudentYear student in studentsToGetSamplesFor)
            {
                // Only the MisID is set on the member info; the role is left at its default.
                DocumentServer.StudentDao studentDao=new DocumentServer.StudentDao(dsProxy){MemberInfo=new Talvenia.Messages.MISIdAndRoleForMessage(){MisID=student.MisId}};

                // Materialised with ToList so the two checks below scan the same fetched items
                // instead of fetching twice.
                List<DocumentServer.ReportItem> reports = DocumentServer.PersonExtensionMethods.GetReportItems(studentDao).ToList();

                // AM reports and profile documents are detected independently; a student can have
                // either, both or neither.
                bool hasAmReports = reports.Any(a => a.Type == DocumentServer.ReportTypeEnum.AmIndividualReport);
                bool hasProfileReports = reports.Any(a => a.Type == DocumentServer.ReportTypeEnum.ProfileDocument);

                // The AM sample is added before the profile sample for each student, so the list
                // alternates between the two areas.
                result.Add(new Sample() { DataArea = MisDataAreaEnum.AmReports, IsDataPresent = hasAmReports, SampleMisID = student.MisId, SampleYearGroup = student.YearGroup });
                result.Add(new Sample() { DataArea = MisDataAreaEnum.ProfileReports, IsDataPresent = hasProfileReports, SampleMisID = student.MisId, SampleYearGroup = student.YearGroup });
            }

            return result;

        }
    }
}
