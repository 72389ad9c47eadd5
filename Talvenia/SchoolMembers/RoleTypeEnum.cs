namespace Talvenia.SchoolMembers
{
	/// <summary>
	/// The value 7 is unused, and NotSelected is -1 rather than 0.
	/// </summary>
	public enum RoleTypeEnum
	{
		// The timetable builder's name for a student; first, so that under Mono ToString gives Student.
		ClassOfStudents=Student,
		NotSelected=-1,
		Student=1,
		Teacher=2,
		SupportStaff=3,
		Governor=4,
		SchoolBoardMember=5,
		Other=6,
        NoAdmissionNumber=8,
	}
}
