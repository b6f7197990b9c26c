using System;
using System.Linq;
using Belvevel.Ops.Host;
using Belvevel.Ops.Server;
using Microsoft.AspNetCore.Builder;
using Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belvevel.Ops.Tests
{
    /// <summary>
    /// One server stand-in for the run, on a free loopback port; the app keeps one REST client, so
    /// the address cannot change between tests. Each test starts the app again, signed out, on
    /// the seed data.
    /// </summary>
    public class AppFixture : IDisposable
    {
        static WebApplication server;
        public static string Url { get; private set; }

        public AppFixture()
        {
            if (server != null)
                return;
            server = ServerHost.Start("http://127.0.0.1:0");
            Url = server.Urls.First() + "/";
        }

        public TextScreen Start(string platform = "Android")
        {
            ServerHost.Reload();
            App.LoginManager.LogoutUser().Wait();
            return Head.Start(Url, platform);
        }

        public TextScreen SignIn(string email = "admin@belvevel.test", string password = "admin123")
        {
            var screen = Start();
            screen.Do("type Email " + email);
            screen.Do("type Password " + password);
            screen.Do("tap LOG IN");
            return screen;
        }

        public void Dispose() { }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
