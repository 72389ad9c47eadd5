namespace Talvenia.Entities
{
    /// <summary>
    /// Product item for integration
    /// </summary>
    [System.Serializable()]
    public class IntegrationToken
    {
        /// <summary>
        /// Same three fields as the start of WebApplicationIntegrationToken.
        /// </summary>
        public long UserId { get; set; }
        public string Token { get; set; }
        public string Url { get; set; }
    }
}
