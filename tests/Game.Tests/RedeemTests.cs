using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using GameServer;
using static Tests.BootTests;

namespace Tests
{
    /// <summary>The admin code generators over real sockets with the stand-in server; SettingsTests redeems.</summary>
    public class RedeemTests
    {
        /// <summary>The literal password the admin generators send.</summary>
        internal const string Password = "<CDK_ADMIN_PASSWORD>";

        [Fact]
        public void GeneratorsRegisterCodesWithTheServer()
        {
            StringWriter serverLog = new StringWriter();
            CdkServer server = StartServer(serverLog);
            try
            {
                using GameHost host = new GameHost();
                host.Frames(10);
                LoginHelper.SetCdk().Coroutine();
                LoginHelper.SetVipCdk().Coroutine();
                host.Notices(() => Codes(serverLog, "gift").Length >= 3 && Codes(serverLog, "ad-free").Length >= 3);

                string[] gifts = Codes(serverLog, "gift"), adFree = Codes(serverLog, "ad-free");
                Assert.InRange(gifts.Length, 3, 1000);
                Assert.InRange(adFree.Length, 3, 1000);
                Assert.All(gifts, c => Assert.Matches("^NgeU[1-9a-zA-NP-Z]{12}$", c));
                Assert.All(adFree, c => Assert.Matches("^TeTh[1-9a-zA-NP-Z]{12}$", c));
                Assert.Equal(gifts.Length, gifts.Distinct().Count());
                Assert.DoesNotContain("refused", Server(serverLog));
                host.NoErrors();
            }
            finally
            {
                server.Stop();
            }
        }

        internal static Local_PlayInfo Player() => Game.Scene.GetComponent<LocalPlayerComponent>().Get();

        /// <summary>Runs the stand-in server on the port of the client's GlobalProto.txt.</summary>
        internal static CdkServer StartServer(StringWriter log)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "GlobalProto.txt");
            string address = JsonDocument.Parse(File.ReadAllText(file)).RootElement.GetProperty("Address").GetString();
            CdkServer server = new CdkServer(int.Parse(address.Split(':')[1]), Password, log);
            server.Start();
            // The redeem session is static: the one of an earlier test's game is disposed.
            LoginHelper.session = null;
            return server;
        }

        internal static string Server(StringWriter log)
        {
            lock (log)
            {
                return log.ToString();
            }
        }

        /// <summary>The codes of the kind ("gift" or "ad-free") that the server registered, in order.</summary>
        internal static string[] Codes(StringWriter log, string kind)
        {
            return Regex.Matches(Server(log), "registered " + kind + @" code (\S+)").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Types the code into the open settings screen's field, taps ddBtn and returns the notices it brought.</summary>
        internal static string[] Redeem(GameHost host, string code)
        {
            host.Find("UISet(Clone)/InputField").GetComponent<InputField>().text = code;
            host.Tap("UISet(Clone)/ddBtn");
            return host.Notices(() => host.ShownNotices().Length > 0);
        }
    }
}
