namespace LorleNo.Screens.ReportingToParents
{
    /// <summary>
    /// One choice of the notification send route drop-down: Id is the NotificationsTextMessageSendRouteID it stands for.
    /// </summary>
    public class TextRouteOption
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
