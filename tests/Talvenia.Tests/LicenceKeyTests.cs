using System;
using System.Linq;
using System.Text;
using SYMETRO.Processes;
using Xunit;

namespace Talvenia.Tests
{
    // 001: SYMETRO licence key decode (format A, 19 characters).
    public class LicenceKeyTests
    {
        // Builds a key by the decoder's own rules: 13 data characters, the first three hex digits of their
        // Fletcher-16 sum, the 4x4 columnar transposition, dashes every four. The expiry lies in the past.
        static string BuildKey(string data)
        {
            int sum1 = 0, sum2 = 0;
            foreach (byte b in Encoding.ASCII.GetBytes(data))
            {
                sum1 = (sum1 + b) % 255;
                sum2 = (sum2 + sum1) % 255;
            }
            string plain = data + (sum1 + sum2 * 256).ToString("X4").Substring(0, 3);
            string cipher = new string(Enumerable.Range(0, 16).Select(i => plain[(i % 4) * 4 + i / 4]).ToArray());
            return string.Join("-", Enumerable.Range(0, 4).Select(i => cipher.Substring(i * 4, 4)));
        }

        static LicenceKeyDec Decode(string key)
        {
            var dec = new LicenceKeyDec { InputLicence = key };
            dec.IDecodeKey();
            return dec;
        }

        [Fact]
        public void WellFormedKeyIsDecoded()
        {
            // DfE 8812345 = 0x867739; expiry 2015-06-30 = day 0x07D6 after 2010-01-01; 'D' = census + assessment.
            var dec = Decode(BuildKey("86773907D6DZZ"));

            Assert.Equal("", dec.ErrorMessage);
            Assert.Equal("8812345", dec.DfeNumber);
            Assert.Equal(new DateTime(2015, 6, 30), dec.DecodedExpiry);
            Assert.Equal(new[] { 1, 1, 0, 0, 0 }, new[] { dec.Census, dec.Assessment, dec.FMS, dec.SYMETRO7LOCKOUT, dec.FMSLOCKOUT });

            // A usage character below 'A' is shifted up by 42 first: '0' gives 25 = census, SYMETRO 7 and FMS lockouts.
            dec = Decode(BuildKey("86773907D60ZZ"));
            Assert.Equal(new[] { 1, 0, 0, 1, 1 }, new[] { dec.Census, dec.Assessment, dec.FMS, dec.SYMETRO7LOCKOUT, dec.FMSLOCKOUT });
        }

        [Fact]
        public void TamperedOrShortKeyIsRefused()
        {
            string key = BuildKey("86773907D6DZZ");
            string tampered = key.Substring(0, 5) + (key[5] == '9' ? '8' : '9') + key.Substring(6);

            foreach (string bad in new[] { tampered, "8677-3907-D6DZ" })
            {
                var dec = Decode(bad);
                Assert.Equal("Invalid Licence Key entered", dec.ErrorMessage);
                Assert.Equal("", dec.DfeNumber);
                Assert.Equal(0, dec.Census);
            }
        }
    }
}
