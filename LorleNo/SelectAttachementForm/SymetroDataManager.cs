/*
 * Retrieves students, report sessions, exam seasons and per-student report documents for the
 * current message, caching each list in a field on first request. Students come from the message
 * recipients via the document server and are matched to MIS member records by SCMID. The first
 * five are used to discover report sessions, and the first of those is the preview student. Report
 * sessions and exam seasons need a SYMETRO login and show a status message on the form while
 * loading; a failed login clears those caches and closes the form, and demo mode fills them with
 * fixed sample data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.Entities;
using Talvenia.General;
using Talvenia.Messages;
using Talvenia.MIS.DocumentServer;
using SYMETRO.Entities;
using SYMETRO.Processes;
using LorleNo.Timetable;

namespace LorleNo.SelectAttachementForm
{
  /// <summary>
  /// Via the document server this class retrieves the SYMETRO reports generated for specific students.
  /// </summary>
  /// <remarks>
  /// All methods should only be called during an active SYMETRO session
  /// </remarks>
  public partial class SymetroDataManager
  {
    private readonly UserVariables mUV;
    private readonly IDefineAProxyForTheDocumentServer documentServer;
    /// <summary>
    /// Filled together with profileReportItems by ReadFromDocumentServer; null means not yet loaded
    /// or cleared after a failed login.
    /// </summary>
    private List<AssessmentManagerIndividualReportItem> assessmentManagerIndividualReportItems;
    private List<ProfileReportItem> profileReportItems;
    private List<StudentDao> students;
    /// <summary>
    /// The first five entries of students, shared by the preview lookup and the report-session
    /// lookup.
    /// </summary>
    private List<StudentDao> studentsSubset;
    private StudentDao studentForPreview;

    public SymetroDataManager(UserVariables userVariables, IDefineAProxyForTheDocumentServer documentServer)
    {
      mUV = userVariables;
      this.documentServer = documentServer;
    }

    public SymetroReport GetSymetroReport(StudentDao student,
      string reportType, VariableAttachmentType attachmentType)
    {
      // The lookup first tries the name without the legal name, then tries again with it when no
      // document bytes were found. The private overload never returns null, so the retry hinges on
      // BinarySerialisedReport.
      SymetroReport result = GetSymetroReport(student, false, reportType, attachmentType);

      if (null == result || null == result.BinarySerialisedReport)
      {
        result = GetSymetroReport(student, true, reportType, attachmentType);
      }

      return result;
    }

    private static SymetroReport GetSymetroReport(StudentDao student, bool useLegalName, string reportType, VariableAttachmentType attachmentType)
    {
      string reportName;
      byte[] byteContents;

      // The attachment type chooses both the name handler and the match rule: individual reports
      // match on the Summary prefix, sampler assessment reports on its suffix.
      switch (attachmentType)
      {
        case VariableAttachmentType.AssessmentManagerIndividualReport:
          reportName = (new AmIndividualReportNameHandler()).GetReportName(student, reportType, useLegalName);
          // Only the first matching document is read; with no match byteContents is null while
          // Name is still set.
          byteContents = student.GetDocuments()
            .Cast<Document>()
            .Where(
              document => document.Summary.StartsWith(AmIndividualReportNameHandler.GetReportStartsWith(reportType)))
            .Select(document => DocumentManagement.Attachment(document))
            .FirstOrDefault();
          break;
        case VariableAttachmentType.SamplerAssessmentReport:
          reportName = (new ProfileDocumentNameHandler()).GetReportName(student, reportType, useLegalName);
          byteContents = student.GetDocuments()
            .Cast<Document>()
            .Where(
              document => document.Summary.EndsWith(ProfileDocumentNameHandler.GetReportEndsWith(reportType)))
            .Select(document => DocumentManagement.Attachment(document))
            .FirstOrDefault();
          break;
        default:
          // Any other type fails here, with the enum name carried in the exception's Data.
          throw new NotSupportedException("The requested attachment type is not supported")
            {
              Data = { { "attachmentType", Enum.GetName(typeof(VariableAttachmentType), attachmentType) } }
            };
      }

      return new SymetroReport
                {
                  Name = reportName, 
                  Student = student, 
                  BinarySerialisedReport = byteContents
                };
    }

    public IEnumerable<StudentDao> GetAllStudents()
    {
      // Loaded once; later calls return the same list even if the recipients change.
      if (students == null)
      {
        students = DataviewExtensionMethods.GetListOfStudents(mUV.EmailMessage.Recipients, documentServer);
        // The service returns a serialised string listing the MIS ids and roles for the message,
        // which is deserialised here into a list.
        var members = ((System.Collections.IEnumerable) mUV.SCSerialization
          .Deserialize((string) mUV.wsMessageHandling.GetMISAndRoleForMessage(
            mUV.Credential.ToObjectArray(), mUV.EmailMessage.MessageID)))
          .Cast<MISIdAndRoleForMessage>().ToList();
        foreach (var student in students)
        {
          var studentLoopInstance = student;
          // When several members share a student's SCMID the last one wins; students with no match
          // keep their existing MemberInfo.
          foreach (var member in members.Where(member => studentLoopInstance.SCMID == member.SCMID))
          {
            student.MemberInfo = member;
          }
        }
      }
      return students;
    }

    public IEnumerable<StudentDao> GetSubsetOfStudents()
    {
      if (studentsSubset == null)
      {
        var students = GetAllStudents();
        // If the full list is null the subset stays null, so a later call tries again.
        if (students != null)
        {
          studentsSubset = students.Take(5).ToList();
        }
      }
      return studentsSubset;
    }

    public StudentDao GetStudentForPreview()
    {
      if (studentForPreview != null)
      {
        return studentForPreview;
      }
      IEnumerable<StudentDao> students = GetSubsetOfStudents();
      if (students == null)
      {
        return null;
      }
      // An empty subset yields null, which is not cached, so the next call reads the subset again.
      studentForPreview = students.FirstOrDefault();
      return studentForPreview;
    }

    public List<AssessmentManagerIndividualReportItem> GetAssessmentManagerIndividualReportItems(System.Windows.Forms.Form form)
    {
      // One read fills both item lists, so a later call to GetProfileReportItems returns without
      // another read. After a failed login the result is null.
      if (assessmentManagerIndividualReportItems == null)
      {
        ReadFromDocumentServer(form);
      }
      return assessmentManagerIndividualReportItems;
    }

    public List<ProfileReportItem> GetProfileReportItems(System.Windows.Forms.Form form)
    {
      if (profileReportItems == null)
      {
        ReadFromDocumentServer(form);
      }
      return profileReportItems;
    }

    public IList<MISExamSeason> GetMisExamSeasons(System.Windows.Forms.Form form)
    {
      // Null after a failed login, in which case the form has already been closed.
      if (misExamSeasons == null)
      {
        ReadExamsFromSymetro(form);
      }
      return misExamSeasons;
    }

    private void ReadExamsFromSymetro(System.Windows.Forms.Form form)
    {
      // Demo mode returns fixed seasons without contacting SYMETRO or showing a status message.
      if (mUV.bDemoMode)
      {
        misExamSeasons = new List<MISExamSeason>
                            {
                              new MISExamSeason {DefaultSeason = true, SeasonName = "June 2012", SeasonID = 1},
                              new MISExamSeason {SeasonName = "Autumn 2012", SeasonID = 2},
                              new MISExamSeason {SeasonName = "Autumn 2011", SeasonID = 3},
                            };
        return;
      }

      mUV.fShowStatusMessage("Talvenia is retrieving your exam seasons from SYMETRO. This may take a few moments to complete.", form);      
      // DoEvents lets the form paint the status message before the blocking SYMETRO call.
      System.Windows.Forms.Application.DoEvents();

      // The finally block hides the status message even when the login fails or the SYMETRO call
      // throws.
      try
      {
        if (!ExamTimetableBuilder.LoginToSYMETRO(mUV))
        {
          NotLoggedIn(form);
          return;
        }
        misExamSeasons = ExamTimetableBuilder.GetDefaultAndFutureExamSeasonsFromSYMETRO();
      }
      finally
      {
        mUV.fHideStatusMessage();
        System.Windows.Forms.Application.DoEvents();
      }
    }

    private void ReadFromDocumentServer(System.Windows.Forms.Form form)
    {
      if (mUV.bDemoMode)
      {
        // Each demo list starts with a prompt entry, so index 0 is not a report.
        profileReportItems = new List<ProfileReportItem>
                               {
                                 new ProfileReportItem { Name = "Please select a report session"},
                                 new ProfileReportItem {Name = "Profile Report 1"},
                                 new ProfileReportItem {Name = "Profile Report 2"},
                               };
        assessmentManagerIndividualReportItems = new List<AssessmentManagerIndividualReportItem>
                                                   {
                                                     new AssessmentManagerIndividualReportItem{Name = "Please select a report session"},
                                                     new AssessmentManagerIndividualReportItem{Name = "AM Report 1"},
                                                     new AssessmentManagerIndividualReportItem{Name = "AM Report 2"},
                                                   };
        return;
      }

      try
      {
        mUV.fShowStatusMessage("Talvenia is retrieving your report sessions from SYMETRO. This may take a few moments to complete.", form);
        System.Windows.Forms.Application.DoEvents();

        if (!ExamTimetableBuilder.LoginToSYMETRO(mUV))
        {
          NotLoggedIn(form);
          return;
        }

        // Report sessions are discovered from at most five students rather than from all
        // recipients, so a session that only later students have is not listed.
        var students = GetSubsetOfStudents();

        // Items are split by Type below; items of any other type are dropped, and only the Name is
        // copied.
        var reportItems = students.GetReportItems().ToList();

        profileReportItems = new List<ProfileReportItem>();
        foreach (var report in reportItems.Where(report => report.Type == ReportTypeEnum.ProfileDocument))
        {
          profileReportItems.Add(new ProfileReportItem
                                   {
                                     Name = report.Name,
                                   });
        }

        assessmentManagerIndividualReportItems = new List<AssessmentManagerIndividualReportItem>();
        foreach (var report in reportItems.Where(report => report.Type == ReportTypeEnum.AmIndividualReport))
        {
          assessmentManagerIndividualReportItems.Add(new AssessmentManagerIndividualReportItem
                                                       {
                                                         Name = report.Name,
                                                       });
        }
      }
      finally
      {
        // The status message is hidden and the form re-enabled in every case, also when the
        // login fails or the fetch throws.
        mUV.fHideStatusMessage();
        System.Windows.Forms.Application.DoEvents();
        form.Enabled = true;
      }
    }

    /// <summary>
    /// Clearing the caches makes a later getter call read from SYMETRO again instead of returning
    /// stale data.
    /// </summary>
    private void NotLoggedIn(System.Windows.Forms.Form form)
    {
      misExamSeasons = null;
      assessmentManagerIndividualReportItems = null;
      profileReportItems = null;
      // Callers return right after this, and their finally blocks still hide the status message.
      form.Close();
    }
  }
}
