namespace Talvenia.Entities
{
    /// <summary>
    /// Integration token for web application
    /// </summary>
    [System.Serializable()]
    public class WebApplicationIntegrationToken
    {
        /// <summary>
        /// Shape matches the other integration token classes, with a website hint added.
        /// </summary>
        public string Url { get; set; }
        public string Token { get; set; }
        public long UserId { get; set; }
        public string WebsiteHint { get; set; }
    }
}
