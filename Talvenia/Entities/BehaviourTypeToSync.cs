namespace Talvenia.Entities
{
    /// <summary>
    /// Structure for details of behaviour codes for the remote server to be synchronised against
    /// </summary>
    [System.Serializable()]
    public class BehaviourTypeToSync
    {
        /// <summary>
        /// Short code of the behaviour type.
        /// </summary>
        public string BehaviourCode { get; set; }
    }
}
