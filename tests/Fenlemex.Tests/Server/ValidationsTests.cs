/*
 * Checks the edges of the static Validations format checks, each with one accepted and one refused
 * input. Lowercase hex fails for both MACs and addresses. Port 65536 is one past the highest valid
 * port. A time of 1000 has four digits, one too many.
 */
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Xunit;

namespace Fenlemex.Tests.Server
{
    public class ValidationsTests
    {
        [Theory]
        [InlineData("00:1A:2B:3C:4D:5E", true)]
        [InlineData("00:1a:2b:3c:4d:5e", false)]
        public void MACAddressIsSixUpperCaseHexPairs(string mac, bool valid)
        {
            // Input that differs only in letter case is refused, so a MAC must already be
            // uppercase when it is checked.
            Assert.Equal(valid, Validations.IsMACValid(mac));
        }

        [Theory]
        [InlineData("00A1B2", true)]
        [InlineData("00a1b2", false)]
        public void AddressIsSixUpperCaseHexDigits(string address, bool valid)
        {
            Assert.Equal(valid, Validations.IsAddressValid(address));
        }

        [Theory]
        [InlineData("65535", true)]
        [InlineData("65536", false)]
        public void PortNumberIsFrom1To65535(string port, bool valid)
        {
            Assert.Equal(valid, Validations.IsPortNumberValid(port));
        }

        [Theory]
        [InlineData("999", true)]
        [InlineData("1000", false)]
        public void TimeHasOneToThreeDigits(string time, bool valid)
        {
            Assert.Equal(valid, Validations.IsTimeValid(time));
        }
    }
}
