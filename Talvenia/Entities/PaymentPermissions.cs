using System;

namespace Talvenia.Entities
{
    [Serializable]
    public class PaymentPermissions
    {
        /// <summary>
        /// Indicates whether parents are allowed to make payments through the web
        /// </summary>
        public bool PaymentsOnTheWebEnabled { get; set; }
        
        /// <summary>
        /// Indicates whether to prompt the user when sending a message with payment requests to
        /// remind them that parents will need to log in with their username and password to the 
        /// SchoolGateway in order to pay
        /// </summary>
        public bool ShowPaymentsDesktopPrompt { get; set; }

        /// <summary>
        /// Default payments website used when parents pay through the web.
        /// </summary>
        public PaymentsWebsite DefaultPaymentsWebsite { get; set; }
    }
}
