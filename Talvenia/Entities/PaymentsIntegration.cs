using System;
using System.Linq;

namespace Talvenia.Entities
{
    /// <summary>
    /// Serializable so it can be passed between the client and the API.
    /// </summary>
    [Serializable]
    public class PaymentsIntegration
    {
        /// <summary>
        /// User id required to create the integration token even if
        /// the collecting system (school website) does not want to know the user account
        /// who requested the payment page.
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// URL of the payments micro site. This contains all the product information,
        /// tutorials on how to post back and receive the integration token and payment details.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Secure token received from the API to allow them to generate a payment link for the user to follow.
        /// This token can only be used once to do the transaction before expiring.
        /// </summary>
        public string IntegrationToken { get; set; }

        /// <summary>
        /// URL of the current website which will be stripped before reaching the client.
        /// </summary>
        public string HelpBaseURL { get; set; }
    }
}
