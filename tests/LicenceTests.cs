/*
 * Checks that License reads its expiry line and refuses any other text, and that Licenser.isValid
 * turns down keys that were never issued.
 */
using System;
using BriviMex.classes.licenser;
using Xunit;

namespace Stromy.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void LicenseReadsItsExpiry()
        {
            Assert.Equal(new DateTime(2027, 3, 31), License.FromString("EXPIRES=2027-03-31").Expires);
            // An empty date means the licence has no expiry.
            Assert.Null(License.FromString("EXPIRES=").Expires);
        }

        [Theory]
        [InlineData("")]
        [InlineData("\u0012\u00e9garbage")]
        [InlineData("EXPIRES=31.3.2027")]
        public void LicenseRefusesOtherText(string text)
        {
            // Text without the EXPIRES= prefix and a date not in yyyy-MM-dd both end in
            // FormatException, the latter thrown by ParseExact.
            Assert.Throws<FormatException>(() => License.FromString(text));
        }

        [Theory]
        [InlineData("")]
        [InlineData("ABC")]
        [InlineData("ZZZZ")]
        [InlineData("0123-4567-89AB-CDEF")]
        public void LicenserRefusesKeysNoOneIssued(string key)
        {
            Assert.False(Licenser.isValid(key));
        }
    }
}
