namespace Talvenia.MIS
{
    /// <summary>
    /// Represents the credentials used to connect to SYMETRO and SYMETRO X.
    /// </summary>
    public class SymetroCredentials
    {
        /// <summary>
        /// Gets ot sets the path of the SYMETRO repository used to connect to SYMETRO.
        /// </summary>
        public string SymetroPath { get; set; }

        /// <summary>
        /// Gets or sets the username to use to connect to SYMETRO.
        /// </summary>
        public string SymetroUser { get; set; }

        /// <summary>
        /// Gets or sets the SYMETRO password to use to connect to SYMETRO.
        /// </summary>
        public string SymetroPassword { get; set; }

        /// <summary>
        /// Gest or sets the organisation signature to use to connect to SYMETRO.
        /// </summary>
        public int? SymetroSignature { get; set; }
    }
}
