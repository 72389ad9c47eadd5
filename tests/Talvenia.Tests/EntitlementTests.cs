using System;
using System.Linq;
using System.Xml.Linq;
using Stubs.LicenceService;
using SYMETRO.Processes;
using Xunit;

namespace Talvenia.Tests
{
    // SYMETRO.Processes: annual entitlement request against the licence service stand-in, which always refuses.
    public class EntitlementTests
    {
        // The stand-in's address is a setting in this assembly's App.config, read from the file itself: under Mono,
        // once any SOAP proxy has been made in the process ConfigurationManager.AppSettings comes back empty.
        static string Setting(string key)
        {
            return XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Descendants("add").Single(a => (string)a.Attribute("key") == key).Attribute("value").Value;
        }

        [Fact]
        public void RefusedOrUnreachableServiceGivesNoEntitlement()
        {
            string address;
            using (var service = new RefusingLicenceService(Setting("LicenceServiceUri")))
            {
                address = service.Address.ToString();
                var request = new AnnualEntitlementServiceRequest();

                Assert.Equal("", request.AEKeyGet(address, "8812345", "AB12CD", "admin-key"));
                Assert.Equal("Request to the Licence Service failed: Forbidden", request.ErrorMessage);

                var seen = Assert.Single(service.Refused);
                Assert.Equal("/keygen/8812345/AB12CD/S2", seen.Path);
                Assert.Equal(HeaderHash.GetSecurityKey("8812345"), seen.Headers["X-ESS-RequestID"]);
                Assert.Equal(HeaderHash.GetSecurityKey("admin-key"), seen.Headers["X-ESS-AdminSecurityKey"]);
            }

            var unreachable = new AnnualEntitlementServiceRequest();
            Assert.Equal("", unreachable.AEKeyGet(address, "8812345", "AB12CD", "admin-key"));
            Assert.StartsWith("Request to the Licence Service failed: ", unreachable.ErrorMessage);
        }
    }
}
