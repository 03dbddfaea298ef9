using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using GameServer;
using static Tests.BootTests;

namespace Tests
{
    /// <summary>Redeem codes over real sockets with the stand-in server (jobs C1, C2, C3).</summary>
    public class RedeemTests
    {
        /// <summary>The literal password the admin generators send.</summary>
        private const string Password = "<CDK_ADMIN_PASSWORD>";

        [Fact]
        public void GiftCodeGrantsOnceOtherCodesAreRefused()
        {
            StringWriter serverLog = new StringWriter();
            CdkServer server = StartServer(serverLog);
            try
            {
                // No skills: nothing attacks the boss for gold or brings notices of its own.
                using GameHost host = Start(("ETHotfix.Local_SkillInfo", ";"));
                host.Tap("UIMenu(Clone)/Bottom/BagBtn");
                host.Frames(2);
                Transform cells = host.Find("UIBag(Clone)/Bag/ScrollView/Content").transform;
                int cellCount = cells.childCount;

                LoginHelper.SetCdk().Coroutine();
                Assert.Equal(Array.Empty<string>(), host.Notices(() => Codes(serverLog, "gift").Length > 0));
                string code = Codes(serverLog, "gift")[0];

                // The generator's gift: gold, diamonds and five boost items, one notice each.
                Assert.Equal(new[]
                {
                    "获得 <color=red>金币 * 1000000</color>", "获得 <color=red>钻石 * 400</color>",
                    "获得 <color=red>自动令 * 2</color>", "获得 <color=red>灵石翻倍令 * 1</color>",
                    "获得 <color=red>伤害翻倍令 * 1</color>", "获得 <color=red>修仙翻倍令 * 1</color>",
                    "获得 <color=red>离线令 * 1</color>",
                }, Redeem(host, code));
                Assert.Equal(1000000, Player().GoldCount);
                Assert.Equal(400, Player().DiamondsCount);
                JLAdsComponent items = Game.Scene.GetComponent<JLAdsComponent>();
                Assert.Equal(new[] { 2, 1, 1, 1, 1 }, Enumerable.Range(18001001, 5).Select(items.GetCount));

                // A gift of goods and equipment only goes to the bag quietly; UpdateBagGoods then refreshes the open list.
                LoginHelper.session.Send(new C2G_SetNewCDK
                {
                    Pass = Password, Cdk = "NgeUgoodsAndEqs1", GetGoods = "18000002-3", GetEqs = "13010001-13060006", GetYaoshi = "0",
                });
                Assert.Equal(new[] { "获得 <color=red>中级强化石 * 3</color>", "获得 <color=red>青木冠 * 1</color>", "获得 <color=red>踏云靴 * 1</color>" },
                    Redeem(host, "NgeUgoodsAndEqs1"));
                Assert.Equal(3, Game.Scene.GetComponent<LocalUIBagComponent>().Get().bags[18000002].Count);
                Assert.Equal(cellCount + 3, cells.childCount);

                Assert.Equal(new[] { "CDK 已使用" }, Redeem(host, code));
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "NgeU123456789abc"));
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "AbCd123456789abc"));
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "TeTh123456789abc"));
                Assert.False(Game.Scene.GetComponent<VipAdsComponent>().Check());
                Assert.Equal(1000000, Player().GoldCount);
                Assert.Contains("refused ad-free code TeTh123456789abc", Server(serverLog));
                host.NoErrors();
            }
            finally
            {
                server.Stop();
            }
        }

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
        private static string[] Codes(StringWriter log, string kind)
        {
            return Regex.Matches(Server(log), "registered " + kind + @" code (\S+)").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Redeems the code and returns the notices it brought.</summary>
        private static string[] Redeem(GameHost host, string code)
        {
            LoginHelper.OnLoginAsync(code).Coroutine();
            return host.Notices(() => host.ShownNotices().Length > 0);
        }
    }
}
