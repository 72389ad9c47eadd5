namespace LorleNo
{
    /// <summary>
    /// The stage an import has reached; ImportMembersAndGroupsWorker maps each onto its share of the progress bar.
    /// </summary>
    public enum ImportStage
    {
        Login,
        Teachers,
        SupportStaff,
        Governors,
        StudentDetails,
        Groups,
        Compare,
        CompareGroups,
        Upload,
        Download,
        Complete
    }
}
