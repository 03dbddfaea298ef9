/*
 * Tests the settings screen: the player id shown, the two volume sliders stored in prefs and
 * applied to the music source, the group button, the data wipe, and CDK redeeming. Redeem tests
 * run against the CdkServer from RedeemTests.StartServer and read its log to find the codes the
 * generator registered. Open seeds a player who has taken the gift and has no skills, so nothing
 * else makes gold or notices, and opens the screen through BBXBtn.
 */
using System.IO;
using GameServer;
using static Tests.RedeemTests;

namespace Tests
{
    /// <summary>The settings screen UISet, opened from UIMenu BBXBtn.</summary>
    public class SettingsTests
    {
        private const string Set = "UISet(Clone)/";

        /// <summary>A player who took the new-player gift (no gift view), gold 5000, diamonds 7.</summary>
        private const string GiftTaken = "1-7-5000-11000001-11000001-100000000-70000001-True-0-61000001-0";

        [Fact]
        public void ShowsPlayerIdAndKeepsSliderVolumes()
        {
            // Not a using declaration, because Restart replaces the host; finally disposes the
            // current one.
            GameHost host = Open();
            try
            {
                string id = Player().PlayerID;
                Assert.Equal(id, host.Text(Set + "NaTex"));
                // On a fresh audio save both sliders start at full volume.
                Assert.Equal(1f, Slider(host, "Slider").value);
                Assert.Equal(1f, Slider(host, "Slider2").value);

                // Sliders run from 0 to 1 and are stored as whole thousandths: 0.25 becomes 250
                // and 0.6 becomes 600.
                Slider(host, "Slider").value = 0.25f;
                Slider(host, "Slider2").value = 0.6f;
                AudiosComponent audios = Game.Scene.GetComponent<AudiosComponent>();
                Assert.Equal((250, 600), (audios.Get().BgVolume, audios.Get().EffectsVolume));
                // The audio save holds the background and effects volumes joined by a dash.
                Assert.Equal("250-600", host.ReadPrefs()["ETHotfix.LocalAudiosInfo"]);
                // The background volume reaches the audio source at once; the third argument
                // compares to 3 decimals.
                Assert.Equal(0.25f, BgSource(host).volume, 3);

                host.Frames(20);
                host = host.Restart();
                host.Frames(10);
                // After a restart the game opens on home, so the settings must be opened again
                // before reading the sliders back.
                host.Tap("UIMenu(Clone)/Bottom/BBXBtn");
                Assert.Equal(id, host.Text(Set + "NaTex"));
                Assert.Equal(0.25f, Slider(host, "Slider").value, 3);
                Assert.Equal(0.6f, Slider(host, "Slider2").value, 3);
                audios = Game.Scene.GetComponent<AudiosComponent>();
                Assert.Equal((250, 600), (audios.Get().BgVolume, audios.Get().EffectsVolume));
                Assert.Equal(0.25f, BgSource(host).volume, 3);
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void GroupButtonOpensTheGroupAddress()
        {
            using GameHost host = Open();
            host.Tap(Set + "qqBtn");
            // The host records Application.OpenURL calls as log lines, so the tap is checked by
            // the exact address it passed.
            Assert.Contains("Application.OpenURL: mqqopensdkapi://bizAgent/qm/qr?url=http%3A%2F%2Fqm.qq.com%2Fcgi-bin%2Fqm%2Fqr"
                + "%3Ffrom%3Dapp%26p%3Dandroid%26jump_from%3Dwebapi%26k%3DYOUR_QQ_GROUP_KEY", host.Lines);
            host.NoErrors();
        }

        [Fact]
        public void ClearDataWipesSavesAndQuits()
        {
            // Seeds a non-empty bag so there is something for the wipe to remove.
            GameHost host = Open("1-13010001-1-1-0-1");
            try
            {
                host.Tap(Set + "clearBtn");
                host.Frames(1);
                // One frame after the tap the engine loop has quit and the player save key is gone
                // from prefs.
                Assert.True(EngineLoop.HasQuit);
                Assert.DoesNotContain("ETHotfix.Local_PlayInfo", host.ReadPrefs().Keys);

                host = host.Restart();
                host.Frames(2);
                // After the restart the player is new again: gift not taken, zero gold, gift view
                // shown and an empty bag.
                Assert.False(Player().NewGift);
                Assert.Equal(0, Player().GoldCount);
                Assert.NotNull(host.Find("UIGift(Clone)"));
                Assert.Empty(Game.Scene.GetComponent<LocalUIBagComponent>().Get().bags);
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void RedeemsTheTypedCode()
        {
            // The server writes each registered or refused code to this log, which Codes and
            // Server read.
            StringWriter serverLog = new StringWriter();
            CdkServer server = StartServer(serverLog);
            try
            {
                using GameHost host = Open();
                InputField input = host.Find(Set + "InputField").GetComponent<InputField>();

                // An empty field does nothing; another length than 16 is refused before the network.
                host.Tap(Set + "ddBtn");
                // A predicate that is true at once returns whatever notices exist, here none for
                // an empty field.
                Assert.Empty(host.Notices(() => true));
                input.text = "NgeU123";
                host.Tap(Set + "ddBtn");
                // Seven characters is not 16, so the client refuses the code and the server log
                // shows no refusal.
                Assert.Equal(new[] { "请先输入16位CDK" }, host.Notices(() => true));
                Assert.DoesNotContain("refused gift", Server(serverLog));

                // The generator registers gift codes through the server; the wait ends once the
                // first one is logged.
                LoginHelper.SetCdk().Coroutine();
                host.Notices(() => Codes(serverLog, "gift").Length > 0);
                string code = Codes(serverLog, "gift")[0];

                // The generator's gift: gold, diamonds and five boost items, one notice each.
                Assert.Equal(new[]
                {
                    "获得 <color=red>金币 * 1000000</color>", "获得 <color=red>钻石 * 400</color>",
                    "获得 <color=red>自动令 * 2</color>", "获得 <color=red>灵石翻倍令 * 1</color>",
                    "获得 <color=red>伤害翻倍令 * 1</color>", "获得 <color=red>修仙翻倍令 * 1</color>",
                    "获得 <color=red>离线令 * 1</color>",
                }, Redeem(host, code));
                // Gold 5000 + 1000000 = 1005000 and diamonds 7 + 400 = 407.
                Assert.Equal((1005000L, 407), (Player().GoldCount, Player().DiamondsCount));
                JLAdsComponent items = Game.Scene.GetComponent<JLAdsComponent>();
                // Items 18001001 to 18001005 hold 2, 1, 1, 1, 1, in the same order as the item
                // notices.
                Assert.Equal(new[] { 2, 1, 1, 1, 1 }, Enumerable.Range(18001001, 5).Select(items.GetCount));

                // A gift of goods and equipment goes to the bag.
                LoginHelper.session.Send(new C2G_SetNewCDK
                {
                    Pass = Password, Cdk = "NgaXhandoTkkHvt3", GetGoods = "18000002-3", GetEqs = "13010001-13060006", GetYaoshi = "0",
                });
                Assert.Equal(new[] { "获得 <color=red>中级强化石 * 3</color>", "获得 <color=red>青木冠 * 1</color>", "获得 <color=red>踏云靴 * 1</color>" },
                    Redeem(host, "NgaXhandoTkkHvt3"));
                Assert.Equal(3, Game.Scene.GetComponent<LocalUIBagComponent>().Get().bags[18000002].Count);

                // A code already redeemed is refused the second time.
                Assert.Equal(new[] { "CDK 已使用" }, Redeem(host, code));
                // An unregistered gift code, a code with an unknown prefix and an unregistered
                // ad-free code all give the same error notice.
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "NgeU123456789abc"));
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "AbCd123456789abc"));
                Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "TeTh123456789abc"));
                // The refused ad-free code must not turn on VIP, and the failed redeems leave the
                // gold unchanged.
                Assert.False(Game.Scene.GetComponent<VipAdsComponent>().Check());
                Assert.Equal(1005000, Player().GoldCount);
                Assert.Contains("refused ad-free code TeTh123456789abc", Server(serverLog));
                host.NoErrors();
            }
            finally
            {
                // Stopped in finally so that a failed assert still frees the port.
                server.Stop();
            }
        }

        [Fact]
        public void RedeemWithoutTheServerTellsThePlayer()
        {
            using GameHost host = Open();
            // Clearing the static session makes the redeem connect again, and no server is started
            // here, so the connection fails.
            LoginHelper.session = null;
            Assert.Equal(new[] { "CDK 错误" }, Redeem(host, "NgeU123456789abc"));
            // The socket error is expected in the log, so this test does not call NoErrors.
            Assert.Contains(host.Lines, l => l.StartsWith("Error: ") && l.Contains("SocketException"));
        }

        /// <summary>Starts a player without skills (nothing earns gold or notices by itself) and opens the settings.</summary>
        private static GameHost Open(string bag = "")
        {
            GameHost host = new GameHost();
            host.WritePref("ETHotfix.Local_PlayInfo", GiftTaken);
            host.WritePref("ETHotfix.Local_BagInfo", bag);
            // A skill save of ";" holds no skills.
            host.WritePref("ETHotfix.Local_SkillInfo", ";");
            // Ten frames let start-up finish before the menu tab is tapped.
            host.Frames(10);
            host.Tap("UIMenu(Clone)/Bottom/BBXBtn");
            host.Frames(1);
            return host;
        }

        /// <summary>The background music source, the first on the scene object Audios.</summary>
        private static AudioSource BgSource(GameHost host) => host.Find("Audios").GetComponent<AudioSource>();

        private static Slider Slider(GameHost host, string name) => host.Find(Set + name).GetComponent<Slider>();
    }
}
