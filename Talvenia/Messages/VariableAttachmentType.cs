/*
 * Kinds of variable attachment; NotSelected is zero, the default value.
 */
namespace Talvenia.Messages
{
    public enum VariableAttachmentType
    {
        NotSelected,
        CurriculumTimetable,
        ExamTimetableUnseated,
        ExamTimetableSeated,
        AmIndividualReportSelected,
        ProfileReportSelected,
        /// <summary>
        /// These aliases equal 4 and 5, the values of the two report members above, so each alias
        /// compares equal to its member.
        /// </summary>
        AssessmentManagerIndividualReport = AmIndividualReportSelected,
        SamplerAssessmentReport = ProfileReportSelected
    }
}
