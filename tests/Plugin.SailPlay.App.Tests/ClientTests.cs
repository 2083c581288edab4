/*
 * xUnit creates a new instance per test, so each test starts its own server, closed in Dispose,
 * that knows one department, one token and one location.
 */
using Clients.MtsPremium.Clients;
using Clients.MtsPremium.Models;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Models;
using LazyCache;
using Serilog;
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Plugin.SailPlay.App.Tests
{
    /// <summary>The two clients against stubs/ApiServer on a free loopback port.</summary>
    public class ClientTests : IDisposable
    {
        private readonly string _server;
        private readonly HttpListener _apiServer;

        public ClientTests()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once so the server
            // can bind that port.
            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            _server = $"http://127.0.0.1:{((IPEndPoint)freePort.LocalEndpoint).Port}/";
            freePort.Stop();

            // Department "101:key101:1234" is id:key:pin and matches Login("key101"); location 7
            // is served only for token1.
            _apiServer = ApiServer.Program.Start(new[] { _server, "--department", "101:key101:1234", "--token", "token1", "--location", "7=Москва, Тверская ул., 1" });
        }

        public void Dispose() => _apiServer.Close();

        /// <summary>
        /// Only the key varies, so it alone decides whether the department is found.
        /// </summary>
        LoginClient Login(string key) => new LoginClient(new SailPlayConfig { StoreDepartmentId = "101", StoreDepartmentKey = key, PinCode = "1234", Server = _server }, Log.Logger, new CachingService());

        PremiumClient Premium(string token) => new PremiumClient(new MtsConfig { Server = _server, AuthorizationToken = token, LocationId = "7" }, null);

        [Fact]
        public void LoginSucceedsWithTheRightKeyOnly()
        {
            var content = Login("key101").Login().Data;
            Assert.Equal(ResponceStatus.Success, content.Status);
            Assert.False(string.IsNullOrEmpty(content.Token));

            // A wrong key still gets status 200 with status "error", so Data is filled and its
            // Status reads Error.
            Assert.NotEqual(ResponceStatus.Success, Login("key102").Login().Data.Status);
        }

        [Fact]
        public void LocationGivesItsAddressWithTheRightTokenOnly()
        {
            Assert.Equal("Москва, Тверская ул., 1", Premium("token1").GetLocationData("7").Data.Address);

            // token2 gets 401, which PremiumClient turns into null Data.
            Assert.Null(Premium("token2").GetLocationData("7").Data);
        }
    }
}
