using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace SYMETRO.Processes
{
    /// <summary>
    /// Example class to perform a keygen request on demand for the Annual Entitlement
    /// </summary>
    public class AnnualEntitlementServiceRequest
    {
        private const string SERVICE_RESPONSE_HEADER = "X-Entitlement-ResponseId";
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Performs the actual request for the annual entitlement. Please ensure that the service_uri that you pass in 
        /// is the keygen base address of the entitlement service, ending in /keygen/ .
        /// 
        /// Also note that this requires TLS 1.2.
        /// </summary>
        /// <param name="service_uri"></param>
        /// <param name="dfeNumber"></param>
        /// <param name="postCode"></param>
        /// <param name="adminSecurityKey"></param>
        /// <returns></returns>
        public string AEKeyGet(string service_uri, string dfeNumber, string postCode, string adminSecurityKey)
        {
            // Sets the protocol process-wide through ServicePointManager, so it affects every
            // connection in the process, not only this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            string result = "";

            // Plain concatenation, so service_uri must end in "/": "…/keygen/" + dfeNumber + "/" +
            // postCode + "/S2".
            var request_uri = $"{service_uri}{dfeNumber}/{postCode}/S2";

            using (var client = new HttpClient())
            {
                // If the headers cannot be built, no request is sent and HeaderHash's message is
                // copied over.
                if (HeaderHash.CreateHeader(client.DefaultRequestHeaders, dfeNumber, adminSecurityKey))
                {
                    HttpResponseMessage r = null;
                    try
                    {
                        // Blocks the calling thread until the response arrives.
                        r = client.GetAsync(request_uri).Result;
                    }
                    catch (Exception e)
                    {
                        ErrorMessage = "Request to the Licence Service failed: " + e.Message;
                    }
                    // r is null only when the request threw; result then stays "".
                    if (r != null)
                    {
                        if (r.StatusCode == HttpStatusCode.OK)
                        {
                            var stringResult = r.Content.ReadAsStringAsync().Result;
                            // GetValues throws if the header is absent, and nothing here catches
                            // that.
                            var responseId = r.Headers.GetValues(SERVICE_RESPONSE_HEADER).FirstOrDefault();

                            //trim the quotes off the end of the data
                            stringResult = stringResult.Trim(new [] { '\"' });
                            // The response id comes first. The first 320 characters of the joined
                            // string are the signed data and the rest is the Base64 signature.
                            // Substring throws if the joined string is shorter than 320.
                            var combined = responseId + stringResult;
                            var lengthOfData = 320;
                            var data = combined.Substring(0, lengthOfData);

                            var signature = combined.Substring(lengthOfData,
                                combined.Length - lengthOfData);

                            //verify and decrypt the data block

                            result = ResponseDecryptionService.Verify(data, signature);
                        }
                        else
                        {
                            ErrorMessage = "Request to the Licence Service failed: " + r.StatusCode.ToString();
                        }
                    }
                }
                else
                {
                    ErrorMessage = HeaderHash.ErrorMessage;
                }
            }
            // "" means failure; the reason is in ErrorMessage.
            return result;
        }

    }
}
