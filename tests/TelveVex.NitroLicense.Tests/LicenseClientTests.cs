/*
 * Pins the return codes that LicenseClient gives when no licence is held and no server answers.
 * Calls that act on an existing licence give 6, and calls that must reach the server give 26. The
 * manual-licence and user-file tests also touch the file system. They create their own temporary
 * file or folder and delete it in a finally block.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace TelveVex.NitroLicense.Tests
{
    // Calls that keep no state in the stand-in; LicenseClientStateTests holds those that do.
    public class LicenseClientTests
    {
        [Fact]
        public void ValidateReportsNoLicenceAndMissingProduct()
        {
            int code = LicenseClient.Validate("app", "1.0");
            // An unknown product counts as a no-licence code, which is the case the StartupCheck
            // example answers by calling GetLicense.
            Assert.Equal(NLMConstants.RESPONSE_INVALID_LICENSE, code);
            Assert.True(NLMConstants.IsNoLicenseMessage(code));
            // An empty product name is reported as missing input, not as having no licence.
            Assert.Equal(NLMConstants.RESPONSE_MISSINGINPUT, LicenseClient.Validate("", "1.0"));
        }

        [Fact]
        public void GettingALicenceNeedsTheServer()
        {
            // Every way of asking for a licence returns 26, whether the trial count is 0 or 30 and
            // whatever the trailing flag.
            Assert.Equal(26, LicenseClient.GetLicense("me@example.com", "pw", "", "app", "1.0", "F", 0, ""));
            Assert.Equal(26, LicenseClient.GetLicense("me@example.com", "pw", "", "app", "1.0", "F", 30, "", true));
            Assert.Equal(26, LicenseClient.GetLicenseDefault("me@example.com", "pw", "", "app", "1.0", "", false));
            Assert.Equal(26, LicenseClient.GetLicenseAppId("appid", "app", "1.0", "", true));
        }

        [Fact]
        public void RenewRefreshReleaseExtendAndAutoRenewFindNoLicence()
        {
            // Calls on an existing licence return 6, while ExtendProduct, which takes account
            // details instead, returns 26.
            Assert.Equal(6, LicenseClient.RenewLicense("app", "1.0", 30));
            Assert.Equal(6, LicenseClient.RefreshLicense("app", "1.0"));
            Assert.Equal(6, LicenseClient.ReleaseLicense("app", "1.0"));
            Assert.Equal(6, LicenseClient.ReleaseLicense("app", "1.0", true));
            Assert.Equal(26, LicenseClient.ExtendProduct("me@example.com", "co", "app", "1.0", 30));
            Assert.Equal(6, LicenseClient.ForceAutoRenew("app"));
        }

        [Fact]
        public void ManualLicenceRequestIsWrittenAndListed()
        {
            // A fresh temporary subdirectory keeps the request file from colliding with other
            // runs.
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // The call returns 0, and the table holds exactly four entries: the three inputs
                // plus the full path of the file it wrote.
                Assert.Equal(0, LicenseClient.GetManualLicense("app", "1.0", "web", dir, "request.txt", out Hashtable info));
                string file = Path.Combine(dir, "request.txt");
                Assert.Equal(4, info.Count);
                Assert.Equal("app", info["product"]);
                Assert.Equal("1.0", info["version"]);
                Assert.Equal("web", info["market_source"]);
                Assert.Equal(file, info["file"]);
                // The exact text comparison shows key=value pairs joined by '|', in the order
                // product, version, market_source, with nothing after them.
                Assert.Equal("product=app|version=1.0|market_source=web", File.ReadAllText(file));

                // A folder that does not exist gives 82 and a null table.
                Assert.Equal(82, LicenseClient.GetManualLicense("app", "1.0", "web", Path.Combine(dir, "missing"), "r.txt", out info));
                Assert.Null(info);
                // Arbitrary text passed as a response gives 47.
                Assert.Equal(47, LicenseClient.ApplyManualLicense("response"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NoLicencesAreHeld()
        {
            // With no licence, the info call gives 6 and null. The product list is empty rather
            // than null.
            Assert.Equal(6, LicenseClient.GetLicenseInfo("app", out License license));
            Assert.Null(license);
            ArrayList products = LicenseClient.GetLicensedProducts();
            Assert.NotNull(products);
            Assert.Empty(products);
            Assert.False(LicenseClient.HasLicenses());
        }

        [Fact]
        public void UserAccountsNeedTheServerAndExtraDataMustBeStrings()
        {
            var extra = new Hashtable { ["colour"] = "blue", ["size"] = "large" };
            Assert.Equal(26, CreateUser(extra));
            // An extra value that is not a string throws InvalidCastException out of CreateUser
            // instead of giving a return code.
            Assert.Throws<InvalidCastException>(() => CreateUser(new Hashtable { ["age"] = 42 }));

            Assert.Equal(26, LicenseClient.CheckUserGetValues("me@example.com", true, out Hashtable values));
            Assert.Null(values);
        }

        /// <summary>
        /// Fixes every account field, so the two CreateUser calls differ only in their extra-data
        /// table.
        /// </summary>
        static int CreateUser(Hashtable extra)
        {
            return LicenseClient.CreateUser("me@example.com", "pw", "Ann", "Lee", "555", "1 Road", "", "Town", "ST",
                "12345", "US", "Co", "", "", "1.0", "app", NLMConstants.CONFIRM_MAIL_BOTH, extra);
        }

        [Fact]
        public void AppLoginNeedsTheServerAndSessionDataALicence()
        {
            // The login needs the server (26), while session data first needs a licence (6). Both
            // leave their out table null.
            Assert.Equal(26, LicenseClient.GetAppLogin("app", "1.0", "me@example.com", "pw", "", out Hashtable app));
            Assert.Null(app);
            Assert.Equal(6, LicenseClient.GetSessionData("1.0", "appid", out Hashtable session));
            Assert.Null(session);
        }

        [Fact]
        public void UserFileMustBeWritableAndVariablesNeedALicence()
        {
            // GetTempFileName creates an empty file, so the path exists and can be written, and
            // SetUserFile accepts it with 0.
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(0, LicenseClient.SetUserFile("app", file));
                // The path sits under a folder named after the file plus ".d", which does not
                // exist, so SetUserFile rejects it with 32.
                Assert.Equal(32, LicenseClient.SetUserFile("app", Path.Combine(file + ".d", "user.dat")));
            }
            finally
            {
                File.Delete(file);
            }
            // Setting and logging variables both give 6 when no licence is held.
            Assert.Equal(6, LicenseClient.SetUserVar("app", "COLOUR", "blue"));
            Assert.Equal(6, LicenseClient.LogVariables("app", "report", new[] { "COLOUR", "SIZE" }));
        }

        [Fact]
        public void CustomAndCustomerValuesAreNotGiven()
        {
            // Custom values give 6 or null, while customer products, which take a company and
            // email, give 26. Every out table stays null.
            Assert.Equal(6, LicenseClient.GetCustomValues("1.0", "app", out Hashtable custom));
            Assert.Null(custom);
            Assert.Null(LicenseClient.GetCustomValue("1.0", "app", "COLOUR"));
            Assert.Null(LicenseClient.GetExternalValues("app"));
            Assert.Equal(26, LicenseClient.GetCustomerProducts("co", "me@example.com", out Hashtable products));
            Assert.Null(products);
        }

        [Fact]
        public void MessagesSupportMailAndSurveysNeedTheServer()
        {
            // Messages, support mail and surveys all give 26. The messages list stays null.
            Assert.Equal(26, LicenseClient.GetMessages("me@example.com", "1.0", 7, out ArrayList messages));
            Assert.Null(messages);
            Assert.Equal(26, LicenseClient.EmailSupport("1.0", "app", "me@example.com", LicenseClient.SupportType.SalesSupport, "Hi"));
            Assert.Equal(26, LicenseClient.SendSurvey("reseller", new Hashtable { ["q1"] = "yes", ["q2"] = "no" }));
        }
    }
}
