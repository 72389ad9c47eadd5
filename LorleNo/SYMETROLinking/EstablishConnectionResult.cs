namespace LorleNo.SYMETROLinking
{
    /// <summary>
    /// How an attempt to link to SYMETRO ended (ImportData.SetUpSYMETROLinkFullReturn).
    /// </summary>
    public enum EstablishConnectionResult
    {
        None,
        UserAborted,
        UserPasswordInvalid,
        DotNetDLLSInaccessible,
        ConnectionSuccess
    }
}
