/*
 * Checks the static helpers that turn response codes into text and sort them into info and
 * no-licence groups. It also checks how reserved product names, reserved variables and initial
 * variables are matched, and how LicenseClient names each support type.
 */
using System.Globalization;
using TelveVex.NitroLicense;
using Xunit;

namespace TelveVex.NitroLicense.Tests
{
    public class NLMConstantsTests
    {
        [Fact]
        public void ResponseToStringGivesServerAndConnectionTextsAndUnknownForCodesWithoutACase()
        {
            Assert.Equal("Could not connect to server", NLMConstants.ResponseToString(NLMConstants.RESPONSE_NO_CONNECT));
            Assert.Equal("No proxy has been defined", NLMConstants.ResponseToString(NLMConstants.CONNECT_NO_PROXY));
            // A code with no text of its own falls back to "Unknown response: " followed by the
            // number.
            Assert.Equal("Unknown response: 46", NLMConstants.ResponseToString(46));
            // RESPONSE_EXCEEDED_MAX_DEMOS is a named constant whose value is 86, yet it still has
            // no text and falls back to the unknown form.
            Assert.Equal("Unknown response: 86", NLMConstants.ResponseToString(NLMConstants.RESPONSE_EXCEEDED_MAX_DEMOS));
        }

        [Fact]
        public void InfoAndNoLicenseMessagesOverlapOnlyOnQueueCodes()
        {
            Assert.True(NLMConstants.IsInfoMessage(NLMConstants.RESPONSE_OK));
            Assert.True(NLMConstants.IsInfoMessage(NLMConstants.CONNECT_OK));
            Assert.False(NLMConstants.IsInfoMessage(NLMConstants.RESPONSE_INVALID_LICENSE));

            Assert.True(NLMConstants.IsNoLicenseMessage(NLMConstants.RESPONSE_INVALID_LICENSE));
            // A warning code such as RESPONSE_EXCEEDED_WARN_EXEC is not counted as a no-licence
            // code.
            Assert.False(NLMConstants.IsNoLicenseMessage(NLMConstants.RESPONSE_EXCEEDED_WARN_EXEC));
            Assert.False(NLMConstants.IsNoLicenseMessage(NLMConstants.RESPONSE_OK));

            // RESPONSE_IN_QUEUE is in both groups, so a caller that checks IsNoLicenseMessage
            // first will treat it as no licence.
            Assert.True(NLMConstants.IsInfoMessage(NLMConstants.RESPONSE_IN_QUEUE));
            Assert.True(NLMConstants.IsNoLicenseMessage(NLMConstants.RESPONSE_IN_QUEUE));
        }

        [Fact]
        public void IsReservedProductIsOrdinalAndCaseSensitive()
        {
            // The match is exact: "Pool" with a capital fails, as do names that merely look alike.
            // A null name is false and does not throw.
            Assert.True(NLMConstants.IsReservedProduct("pool"));
            Assert.True(NLMConstants.IsReservedProduct("getmsgs"));
            Assert.False(NLMConstants.IsReservedProduct("Pool"));
            Assert.False(NLMConstants.IsReservedProduct("loc_devel"));
            Assert.False(NLMConstants.IsReservedProduct(null));
        }

        [Fact]
        public void IsReservedVariableTakesExactNamesAndTheLibraryPrefix()
        {
            // Names must match in upper case. Any name with the "LKX_" prefix also counts as
            // reserved, while an empty or null name does not.
            Assert.True(NLMConstants.IsReservedVariable("GUID"));
            Assert.True(NLMConstants.IsReservedVariable("LKX_ANYTHING"));
            Assert.False(NLMConstants.IsReservedVariable("guid"));
            Assert.False(NLMConstants.IsReservedVariable(""));
            Assert.False(NLMConstants.IsReservedVariable(null));
        }

        [Fact]
        public void IsInitialVariableIgnoresCase()
        {
            Assert.True(NLMConstants.IsInitialVariable("autorenew"));
            Assert.True(NLMConstants.IsInitialVariable("APPLINK"));
            Assert.False(NLMConstants.IsInitialVariable("GUID"));
            Assert.False(NLMConstants.IsInitialVariable(null));

            // Under Turkish culture, upper-casing "i" gives a dotted capital I. "applink" would
            // then miss "APPLINK" unless the comparison ignores culture, and this block checks
            // that it does.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
                Assert.True(NLMConstants.IsInitialVariable("applink"));
            }
            finally
            {
                // Restores the culture so later tests on the same thread are not affected.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SupportTypeToStringNamesEachMemberAndDefaultsToTechnical()
        {
            Assert.Equal("sales", LicenseClient.SupportTypeToString(LicenseClient.SupportType.SalesSupport));
            Assert.Equal("technical", LicenseClient.SupportTypeToString(LicenseClient.SupportType.TechSupport));
            Assert.Equal("enhancements", LicenseClient.SupportTypeToString(LicenseClient.SupportType.Enhancements));
            // An enum value with no named member (7) falls back to "technical", the same text as
            // TechSupport.
            Assert.Equal("technical", LicenseClient.SupportTypeToString((LicenseClient.SupportType)7));
        }
    }
}
