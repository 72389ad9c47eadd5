namespace Talvenia.Entities
{
    /// <summary>
    /// Details of a dashboard item setup, Control/Dependency names
    /// and associated applications
    /// </summary>
    [System.Serializable()]
    public class ItemConfiguration
    {
        /// <summary>
        /// Plain serializable settings; nothing here checks that names or URLs are set.
        /// </summary>
        public string ItemName { get; set; }
        public string ApplicationName { get; set; }
        public string PromptedApplicationName { get; set; }
        /// <summary>
        /// Together with PromptUser and PromptedApplicationName this decides what the dashboard
        /// link does.
        /// </summary>
        public DashboardLinkAction Action { get; set; }
        public bool PromptUser { get; set; }
        public string HelpBaseUrl { get; set; }
        public string Url { get; set; }
    }
}
