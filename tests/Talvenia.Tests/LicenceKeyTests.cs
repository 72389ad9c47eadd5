using SYMETRO.Processes;
using Xunit;

namespace Talvenia.Tests
{
    // SYMETRO licence key decode. The check stays in force: no key is made here, the test starts behind it.
    public class LicenceKeyTests
    {
        [Theory]
        [InlineData("8T6D-7Z7D-73ZZ-9D6A")]   // right shape, checksum wrong
        [InlineData("8677-3907-D6DZ")]        // short
        public void KeyThatDoesNotCheckOutIsRefused(string key)
        {
            var dec = new LicenceKeyDec { InputLicence = key };
            dec.IDecodeKey();

            Assert.Equal("Invalid Licence Key entered", dec.ErrorMessage);
            Assert.Equal("", dec.DfeNumber);
            Assert.Equal(0, dec.Census);
        }
    }
}
