/*
 * Boots GameHost instances on prepared preference saves. It checks what the start shows and what
 * is written back, along with quitting, notice timing, the daily reset, offline income and the
 * first-session auto attack. Start writes the Gifted player save plus any extra key/value pairs
 * before ten frames run, and Get fetches a component from the current Game.Scene; other test
 * classes import both. Tests that call Restart reassign their host, so they dispose it in a
 * finally block instead of a using declaration. The quit test also starts a CdkServer and stops it
 * in finally.
 */
using System.IO;
using GameServer;
using static Tests.RedeemTests;

namespace Tests
{
    /// <summary>The start, saves, quitting and the background jobs around them.</summary>
    public class BootTests
    {
        /// <summary>Gift taken (no gift view, no free auto attack), gold 0, diamonds 0, boss 1.</summary>
        internal const string Gifted = "1-0-0-11000001-11000001-100000000-70000001-True-0-61000001-0";

        /// <summary>
        /// Unix seconds, the unit the saves use for skill expiry and last-seen times.
        /// </summary>
        internal static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// The local date packed as a yyyymmdd integer, the form that daily saves begin with.
        /// </summary>
        internal static int Today => DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;

        [Fact]
        public void StartOpensTheViewsAndTheGiftForANewPlayer()
        {
            // The setting is reset first, so the later check proves the start set NeverSleep
            // itself.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            using GameHost host = new GameHost();
            host.Frames(10);

            UIComponent uis = Get<UIComponent>();
            foreach (string shown in new[] { "UIMenu", "UIHome", "UIBoss", "UIShow", "UIAutoBoss", "UIGift" })
            {
                Assert.True(uis.Get(shown).GameObject.activeSelf, shown);
            }
            foreach (string hidden in new[] { "UITip", "UISkill", "UIXianX" })
            {
                Assert.False(uis.Get(hidden).GameObject.activeSelf, hidden);
            }
            Assert.Null(uis.Get("UILevel"));
            Assert.NotNull(Get<SkillEntityComponent>());
            Assert.Equal("青面狼妖", host.Text("UIHome(Clone)/Boss/BossName"));
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            host.NoErrors();
        }

        [Fact]
        public void PreparedSaveLoadsAndProgressIsWrittenBack()
        {
            // Saved is compared with info.ToString(), so it must be written exactly as the player
            // info writes itself back.
            const string Saved = "7-5-1234-11000003-11000004-1000000-70000002-True-40-61000001-0";
            long start = Now;
            // Skill 90000037 is saved worn and 90000038 unworn, both expiring an hour after start.
            GameHost host = Start(
                ("ETHotfix.Local_PlayInfo", Saved),
                ("ETHotfix.Local_SkillInfo", $"90000037-True-{start + 3600};90000038-False-{start + 3600}"),
                ("ETHotfix.Local_BagInfo", "5-13030004-1-3-1-3"),
                ("ETHotfix.Local_XiuWei", "17000001-2"),
                ("ETHotfix.LocalOnLine", $"{Today}-False-False-False-False-False-False-1-1"));
            try
            {
                Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
                Assert.Equal(Saved, info.ToString());
                Assert.Equal("1234", host.Text("UIMenu(Clone)/Top/GoldTex"));
                Assert.Equal("黑风熊怪", host.Text("UIHome(Clone)/Boss/BossName"));
                Assert.NotNull(host.Find("UIBoss(Clone)/SkillPos/Skill_Ice(Clone)"));
                Assert.False(Get<LocalSkillComponent>().GetOne(90000038).IsWar);
                Assert.Equal(3, Get<LocalUIBagComponent>().Get(5L).Atar);
                Assert.True(Get<LocalXXComponent>().Check(17000001, 2));

                // Play: one hit, then the 301st frame stamps the last-seen time.
                host.Tap("UIAutoBoss(Clone)/HitBoss");
                // 5.1 seconds covers the 301st frame that stamps field 8 of LocalOnLine, and that
                // stamp must fall between the test start and now.
                host.Seconds(5.1);
                Assert.InRange(long.Parse(host.ReadPrefs()["ETHotfix.LocalOnLine"].Split('-')[8]), start, Now);
                string played = info.ToString();
                Assert.NotEqual(Saved, played);

                // Restart replaces the host, which is why this test disposes in finally rather
                // than with using.
                host = host.Restart();
                host.Frames(1);
                Assert.Equal(played, Get<LocalPlayerComponent>().Get().ToString());
                Assert.True(Get<LocalSkillComponent>().GetOne(90000037).IsWar);
                Assert.Equal(13030004, Get<LocalUIBagComponent>().Get(5L).ID);
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void QuitDisposesTheSessionAndTheSceneAndTheNextStartIsClean()
        {
            // A local server answers the redeem below and is stopped in finally even when an
            // assert fails.
            CdkServer server = StartServer(new StringWriter());
            GameHost host = Start();
            try
            {
                // A redeem opens the session.
                host.Tap("UIMenu(Clone)/Bottom/BBXBtn");
                Assert.Contains("CDK 错误", Redeem(host, "NgeU123456789abc"));
                Session session = LoginHelper.session;
                ETModel.Session model = ETModel.Game.Scene.GetComponent<ETModel.SessionComponent>().Session;
                Scene scene = Game.Scene;

                // Quitting must dispose the hotfix session, the model session and the scene
                // together.
                host.Quit();
                Assert.True(EngineLoop.HasQuit);
                Assert.True(session.IsDisposed && model.IsDisposed && scene.IsDisposed);

                host = host.Restart();
                host.Frames(10);
                Assert.NotSame(scene, Game.Scene);
                // A single menu root after the restart shows the old scene's objects were not left
                // behind.
                Assert.Single(EngineLoop.GetRootObjects(), g => g.name == "UIMenu(Clone)");
                Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
                host.Tap("UIAutoBoss(Clone)/HitBoss");
                // One hit on the fresh scene must still lower boss HP below 100000000 and pay
                // gold.
                Assert.True(info.CurBossHP < 100000000 && info.GoldCount > 0);
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
                // The session field is static, so it is cleared to keep it from reaching later
                // tests.
                LoginHelper.session = null;
                server.Stop();
            }
        }

        [Fact]
        public void NoticesShowOnePerHalfSecondInTurn()
        {
            using GameHost host = new GameHost();
            host.Frames(10);
            host.Tap("UIGift(Clone)/quedingBtn");
            int frames = 0;
            // Confirming the gift queues its notices, and this waits at most 31 frames for the
            // first slot to appear.
            while (!host.Find("UIShow(Clone)/item1").activeSelf && frames++ < 31)
            {
                host.Frames(1);
            }

            // Each notice gets half a second. After 0.25 s only slot 1 shows, after another 0.5 s
            // slot 2 fills, and a second later slot 1 has gone while slot 4 holds the fourth.
            host.Seconds(0.25);
            Assert.Equal("获得灵石 <color=red>200W</color>", host.Notice(1));
            Assert.Null(host.Notice(2));
            host.Seconds(0.5);
            Assert.Equal("获得仙石 <color=red>16666</color>", host.Notice(2));
            host.Seconds(1);
            Assert.Null(host.Notice(1));
            Assert.Equal("获得 <color=red>万绫之甲</color>", host.Notice(4));
            host.Seconds(0.5);
            Assert.Equal("获得技能<color=red>火球术</color>", host.Notice(5));

            // A notice raised later through the ShowDig event reuses the freed slot 1.
            Game.EventSystem.Run("ShowDig", "again");
            host.Seconds(0.5);
            Assert.Equal("again", host.Notice(1));
            host.NoErrors();
        }

        [Fact]
        public void NewDayClearsDailyClaimsAndRefillsRecruitsOnce()
        {
            // Every save is dated yesterday, so this start is the first of a new day.
            int before = Today - 1;
            GameHost host = Start(
                ("ETHotfix.LocalDay7Info", $"{before}-2-True"),
                ("ETHotfix.LocalOnLine", $"{before}-True-True-True-True-True-True-1-{Now}"),
                ("ETHotfix.LocalRecruitInfo", $"{before}-0-0"));
            try
            {
                // The day-7 claim flag resets while its counter 2 stays. The online claims reset,
                // and the date moves to today.
                Assert.Equal($"{before}-2-False", host.ReadPrefs()["ETHotfix.LocalDay7Info"]);
                Assert.StartsWith($"{Today}-False-False-False-False-False-False-", host.ReadPrefs()["ETHotfix.LocalOnLine"]);
                Assert.True(host.Find("UIHome(Clone)/OnLine").activeSelf);
                // Recruits refill to 5 once. Recruiting leaves 4, and the restart on the same day
                // does not refill it.
                Assert.Equal(5, Get<LocalRecruitComponent>().GetCount());

                Get<LocalRecruitComponent>().Recruit();
                host = host.Restart();
                host.Frames(5);
                Assert.Equal(4, Get<LocalRecruitComponent>().GetCount());
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void OfflineIncomeIsOfferedForTheAwayTimeUpToTheAllowance()
        {
            using GameHost host = Start(
                ("ETHotfix.LocalOnLine", $"{Today}-False-False-False-False-False-False-1-{Now - 3600}"),
                ("ETHotfix.LocalAdsDouble", "18001005-1800"));
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();

            // 1800 s of the 3600 s away count: gold 30·[5000,8000), XiuWei 30·[200,300).
            Assert.Equal("剩余离线时间：0 秒", host.Text("UILevel(Clone)/time"));
            // The texts end in "* amount", so the number after the last '*' is parsed.
            long gold = long.Parse(host.Text("UILevel(Clone)/lingshi").Split('*').Last());
            long xiuWei = long.Parse(host.Text("UILevel(Clone)/xiuwei").Split('*').Last());
            // The 1800 s allowance counts as 30 units: gold from 30 × 5000 = 150000 to 30 × 7999 =
            // 239970, XiuWei from 30 × 200 = 6000 to 30 × 299 = 8970.
            Assert.InRange(gold, 150000, 239970);
            Assert.InRange(xiuWei, 6000, 8970);
            // The whole allowance is used, so its entry reads 0 and the panel shows no time left.
            Assert.Equal(0, Get<DoubleComponent>().Get(18001005));

            // Claiming pays exactly the shown amounts and removes the panel.
            host.Tap("UILevel(Clone)/Button");
            Assert.Equal(gold, info.GoldCount);
            Assert.Equal(xiuWei, info.XiuWei);
            Assert.Null(Get<UIComponent>().Get("UILevel"));
            host.NoErrors();
        }

        [Fact]
        public void FirstSessionAttacksByItselfForThreeMinutes()
        {
            using GameHost host = new GameHost();
            host.Frames(10);
            Button hit = host.Find("UIAutoBoss(Clone)/HitBoss").GetComponent<Button>();
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            // The free auto attack lasts 180 s from start, and up to two seconds may pass before
            // this check.
            Assert.InRange(Get<DoubleComponent>().Get(18001001), Now + 178, Now + 180);
            Assert.True(hit.interactable);

            host.Seconds(1.1);
            // While the auto attack runs, the manual button is disabled.
            Assert.False(hit.interactable);
            host.Seconds(1);
            // About five hits of 10000 (+-10 %) in that second, and their gold.
            Assert.InRange(100000000 - info.CurBossHP, 4 * 9000, 7 * 11000);
            Assert.True(info.GoldCount > 0);
            host.NoErrors();
        }

        /// <summary>Starts the game on <see cref="Gifted"/> and the given saves.</summary>
        internal static GameHost Start(params (string Key, string Value)[] prefs)
        {
            GameHost host = new GameHost();
            // Pairs written afterwards replace keys already written, so a caller can swap the
            // player save as well.
            host.WritePref("ETHotfix.Local_PlayInfo", Gifted);
            foreach ((string key, string value) in prefs)
            {
                host.WritePref(key, value);
            }
            host.Frames(10);
            return host;
        }

        internal static T Get<T>() where T : ETHotfix.Component
        {
            // Reads from whichever scene is current at call time, so after a Restart it returns
            // the new scene's component.
            return Game.Scene.GetComponent<T>();
        }
    }
}
