/*
 * Exercises the calls that leave settings behind inside LicenseClient: product keys registered per
 * product name, usage counters, the proxy used for connection tests, and GracefulShutdown, which
 * drops the keys. Each test uses its own product name, so counters and keys from one test do not
 * show up in another.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace TelveVex.NitroLicense.Tests
{
    // The stand-in keeps keys, proxy and counters per process: these tests run one at a time.
    public class LicenseClientStateTests
    {
        [Fact]
        public void ProductKeyIsKeptPerProductAndRequestNeedsTheServer()
        {
            LicenseClient.AddProductKey("keyed", new byte[] { 1, 2, 3 });
            Assert.True(LicenseClient.HasServerKey("keyed"));
            Assert.False(LicenseClient.HasServerKey("unkeyed"));

            // Even for a product that has a key, RequestKey returns 26 and leaves the out key
            // null.
            Assert.Equal(26, LicenseClient.RequestKey("keyed", "1.0", out byte[] key));
            Assert.Null(key);
        }

        [Fact]
        public void UsageCounterCountsButCheckNeedsALicence()
        {
            LicenseClient.IncUsageCounter("counted");
            LicenseClient.IncUsageCounter("counted");
            Assert.Equal(2, LicenseClient.ReadUsageCounter("counted"));
            // The counter reads 2 after two increments, yet CheckUsageCounter still returns 6.
            Assert.Equal(6, LicenseClient.CheckUsageCounter("counted"));
        }

        [Fact]
        public void ConnectionTestReachesAHostDirectlyOrThroughTheProxy()
        {
            // Port 0 lets the operating system pick a free port, and the chosen port is read back
            // from the endpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Assert.Equal(NLMConstants.CONNECT_OK, LicenseClient.TestConnection("127.0.0.1", port, "", ""));
            // The proxy points at the same listener, so TestConnection(true) can only succeed by
            // going through it.
            LicenseClient.SetProxy("127.0.0.1", port, "user", "pw");
            Assert.Equal(NLMConstants.CONNECT_OK, LicenseClient.TestConnection(true));
            listener.Stop();

            // Once the listener is stopped, the same direct call reports CONNECT_FAILED.
            Assert.Equal(NLMConstants.CONNECT_FAILED, LicenseClient.TestConnection("127.0.0.1", port, "", ""));
            LicenseClient.ClearProxy();
            // With the proxy cleared, the proxy test reports CONNECT_NO_PROXY rather than a failed
            // connection.
            Assert.Equal(NLMConstants.CONNECT_NO_PROXY, LicenseClient.TestConnection(true));
        }

        [Fact]
        public void GracefulShutdownForgetsProductKeys()
        {
            LicenseClient.AddProductKey("shut", new byte[] { 9 });
            // Shutdown forgets the key that HasServerKey would otherwise still find.
            LicenseClient.GracefulShutdown();
            Assert.False(LicenseClient.HasServerKey("shut"));
        }
    }
}
