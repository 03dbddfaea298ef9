/*
 * Drives the home screen as a player would. Each test starts the game through BootTests.Start,
 * optionally with saved PlayerPrefs entries, taps buttons by hierarchy path, and checks both view
 * texts and the components behind them. Saves are hyphen-joined fields, and Today keeps day-bound
 * saves counted as today's. Notices are gathered with host.Notices(() => true), which only runs
 * frames until the notice strip is empty. Every test ends by asserting that nothing was logged as
 * an error.
 */
using System.Reflection;
using static Tests.BootTests;

namespace Tests
{
    /// <summary>The home screen and the views it opens.</summary>
    public class HomeTests
    {
        /// <summary>
        /// Views are instantiated prefabs, so their root objects carry the "(Clone)" suffix.
        /// </summary>
        private const string Home = "UIHome(Clone)/";

        [Fact]
        public void BossCardOpensAndClosesBossDetails()
        {
            using GameHost host = Start(("ETHotfix.Local_PlayInfo", "1-0-0-11000002-11000002-130000000-70000001-True-0-61000001-0"));
            // The save's fourth field, current boss 11000002, sets the name on the home card and
            // in the details view.
            Assert.Equal("赤焰虎王", host.Text(Home + "Boss/BossName"));

            host.Tap(Home + "Boss/TipBtn");
            Assert.Equal("赤焰虎王", host.Text("UIBossView(Clone)/BossName"));
            Assert.Equal("盘踞青云山的赤焰虎王，击败后可获得灵石与装备。", host.Text("UIBossView(Clone)/Dec"));

            // Close destroys the view rather than hiding it, so Find returns null; a second tap
            // builds it again.
            host.Tap("UIBossView(Clone)/Close");
            Assert.Null(host.Find("UIBossView(Clone)"));
            host.Tap(Home + "Boss/TipBtn");
            Assert.NotNull(host.Find("UIBossView(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void BoostItemsAreUsedByCountAndStock()
        {
            using GameHost host = Start();
            JLAdsComponent items = Get<JLAdsComponent>();
            DoubleComponent boosts = Get<DoubleComponent>();
            // Gives five auto items (used in Row1) and one offline item (Row5); the counts show at
            // once in CountTex.
            items.Add(18001001, 5);
            items.Add(18001005, 1);
            string auto = Home + "Content/Row1/Prop/", offline = Home + "Content/Row5/Prop/";
            Assert.Equal("5", host.Text(auto + "CountTex"));
            Assert.True(host.Find("UIAutoBoss(Clone)/HitBoss").GetComponent<Button>().interactable);

            // The use count stays within 1..9.
            host.Tap(auto + "sub");
            Assert.Equal("1", host.Text(auto + "useTex"));
            for (int i = 0; i < 10; i++)
            {
                host.Tap(auto + "add");
            }
            Assert.Equal("9", host.Text(auto + "useTex"));
            for (int i = 0; i < 7; i++)
            {
                host.Tap(auto + "sub");
            }
            long now = Get<BinaryComponent>().GetTime();
            // Using two items ends the boost at now + 2 × 900 s; the +2 upper bound allows clock
            // ticks between reading now and the tap. Stock drops 5 - 2 = 3, the use count resets
            // to 1, and HitBoss stops being interactable while the boost runs.
            host.Tap(auto + "UseBtn");
            Assert.InRange(boosts.Get(18001001), now + 2 * 900, now + 2 * 900 + 2);
            Assert.Equal("3", host.Text(auto + "CountTex"));
            Assert.Equal("1", host.Text(auto + "useTex"));
            Assert.False(host.Find("UIAutoBoss(Clone)/HitBoss").GetComponent<Button>().interactable);

            // Two offline items asked for, one held: refused, nothing used.
            host.Tap(offline + "add");
            host.Tap(offline + "UseBtn");
            Assert.Contains("数量不足！", host.Notices(() => true));
            Assert.Equal(-1, boosts.Get(18001005));
            Assert.Equal(1, items.GetCount(18001005));

            host.Tap(offline + "sub");
            // The offline boost is stored as a plain 7200 seconds, not as an end time like the
            // auto one, and is shown in seconds.
            host.Tap(offline + "UseBtn");
            Assert.Equal(7200, boosts.Get(18001005));
            Assert.Equal("7200 秒", host.Text(offline + "time"));
            Assert.Equal("0", host.Text(offline + "CountTex"));
            // The auto boost's 1800 s remain shown as a clock, allowing up to two seconds to have
            // passed.
            Assert.Contains(host.Text(auto + "time"), new[] { "00:30:00", "00:29:59", "00:29:58" });
            host.NoErrors();
        }

        [Fact]
        public void HomeButtonsOpenViewsAndActivitiesHide()
        {
            // The 7-day reward was already taken today, so its group starts hidden.
            using GameHost host = Start(("ETHotfix.LocalDay7Info", Today + "-1-True"));
            Assert.False(host.Find(Home + "Day7").activeSelf);
            Assert.True(host.Find(Home + "OnLine").activeSelf);

            host.Tap(Home + "OnLine/OnLineBtn");
            host.Tap(Home + "Btns/RecruitBtn");
            host.Tap(Home + "Btns/BossIllBtn");
            host.Tap(Home + "Btns/AdsBtn");
            // One frame lets the opened views fill their texts; a fresh save starts with five
            // recruit draws.
            host.Frames(1);
            Assert.True(host.Find("UIOnLine(Clone)/grid/Tier1/sel").activeSelf);
            Assert.Equal("可抽取次数 * <color=red>5</color>", host.Text("UIRecruit(Clone)/CountTex"));
            Assert.NotNull(host.Find("UIBossIll(Clone)"));
            Assert.Equal("领取", host.Text("UIAds(Clone)/Content/Item1/adsBtn/AdsTex"));
            host.NoErrors();
        }

        [Fact]
        public void BossGallerySwitchesToAReachedBoss()
        {
            // Fighting boss 2 with 5 HP left; boss 3 was reached before.
            using GameHost host = Start(("ETHotfix.Local_PlayInfo", "1-0-0-11000002-11000003-5-70000001-True-0-61000001-0"));
            host.Tap(Home + "Btns/BossIllBtn");
            const string cells = "UIBossIll(Clone)/ScrollView/Content/";
            // The gallery has one cell per BossCfg row, and cell n shows boss n. Cell 2 therefore
            // matches boss 11000002's name on the home card.
            Assert.Equal(Get<ConfigComponent>().GetAll(typeof(BossCfg)).Length, host.Find(cells.TrimEnd('/')).transform.childCount);
            Assert.Equal("赤焰虎王", host.Text(cells + "2/Image/BossNameTex"));
            Assert.Equal("+26000000", host.Text(cells + "2/Image/BossMoneyTex"));
            // Attack buttons appear up to the highest boss reached (3); later cells show NoBtn
            // instead.
            Assert.True(host.Find(cells + "3/AttackBtn").activeSelf);
            Assert.False(host.Find(cells + "4/AttackBtn").activeSelf);
            Assert.True(host.Find(cells + "4/NoBtn").activeSelf);

            host.Tap(cells + "3/TipBtn");
            Assert.Equal("黑风熊怪", host.Text("UIBossView(Clone)/BossName"));

            // Attacking the boss already being fought is refused with a notice and leaves its 5 HP
            // untouched.
            host.Tap(cells + "2/AttackBtn");
            Assert.Contains("当前正在狙杀此Boss", host.Notices(() => true));
            Assert.Equal(5, Get<LocalPlayerComponent>().Get().CurBossHP);

            // Switching to boss 1 sets the current id, keeps the highest reached, and refills HP
            // to 100000000, which shows as 10.00KW on both sides. The home card is updated too.
            host.Tap(cells + "1/AttackBtn");
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            Assert.Equal((11000001, 11000003, 100000000L), (info.CurBossID, info.MaxBossID, info.CurBossHP));
            Assert.Equal("10.00KW / 10.00KW", host.Text("UIBoss(Clone)/BooldSlider/HP"));
            Assert.Equal("青面狼妖", host.Text(Home + "Boss/BossName"));

            host.Tap("UIBossIll(Clone)/Close");
            Assert.Null(host.Find("UIBossIll(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void Day7FirstClaimGrantsDayOneAndHidesEntry()
        {
            using GameHost host = Start();
            host.Tap(Home + "Day7/Day7Btn");
            const string day1 = "UIDay7View(Clone)/grid/Day1/";
            Assert.True(host.Find("UIDay7View(Clone)/grid/Day2/btn3").activeSelf);

            // Claiming day 1 grants 50000 gold, 100 diamonds and five of item 18000001, and swaps
            // btn1 for btn2. It also hides the home entry and saves the same value the earlier
            // test preloads to start with the entry hidden.
            host.Tap(day1 + "btn1");
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            Assert.Equal((50000L, 100), (info.GoldCount, info.DiamondsCount));
            Assert.Equal(5, Get<LocalUIBagComponent>().GetAll()[18000001].Count);
            Assert.False(host.Find(day1 + "btn1").activeSelf);
            Assert.True(host.Find(day1 + "btn2").activeSelf);
            Assert.False(host.Find(Home + "Day7").activeSelf);
            Assert.Equal(Today + "-1-True", host.ReadPrefs()["ETHotfix.LocalDay7Info"]);
            host.NoErrors();
        }

        [Fact]
        public void OnlineTierOneGivesGoldOnceAndLastClaimHidesEntry()
        {
            // Tiers 2-6 were claimed earlier today.
            using GameHost host = Start(("ETHotfix.LocalOnLine", Today + "-False-True-True-True-True-True-0-0"));
            const string tier1 = "UIOnLine(Clone)/grid/Tier1";

            // Before its minute online, tier 1 grants nothing.
            host.Tap(Home + "OnLine/OnLineBtn");
            host.Tap(tier1);
            Assert.Equal(0, Get<LocalPlayerComponent>().Get().GoldCount);
            Assert.NotEqual("已领取", host.Text(tier1 + "/Count"));
            host.Tap("UIOnLine(Clone)/Close");

            // Reaches the private onLine field by reflection and moves its StartTime 100 s back,
            // so the reopened view counts down 00:01:4x to tier 1's minute.
            object onLine = typeof(LocalOnLineComponent).GetField("onLine", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Get<LocalOnLineComponent>());
            onLine.GetType().GetProperty("StartTime").SetValue(onLine, Get<BinaryComponent>().GetTime() - 100);

            host.Tap(Home + "OnLine/OnLineBtn");
            host.Frames(1);
            Assert.StartsWith("00:01:4", host.Text("UIOnLine(Clone)/timeTex"));
            Assert.False(host.Find(tier1 + "/sel").activeSelf);
            Assert.Equal("已领取", host.Text("UIOnLine(Clone)/grid/Tier6/Count"));

            // The second tap must not pay again: gold stays 30000. With all six tiers claimed, the
            // entry hides and all six flags are saved true.
            host.Tap(tier1);
            host.Tap(tier1);
            Assert.Equal(30000, Get<LocalPlayerComponent>().Get().GoldCount);
            Assert.Equal("已领取", host.Text(tier1 + "/Count"));
            Assert.False(host.Find(Home + "OnLine").activeSelf);
            Assert.Contains("-True-True-True-True-True-True-", host.ReadPrefs()["ETHotfix.LocalOnLine"]);
            Assert.Contains("获得灵石 * 3W", host.Notices(() => true));
            host.NoErrors();
        }

        [Fact]
        public void RecruitDrawsTheHighlightedSkill()
        {
            // The one skill held expired while the game was closed.
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", "90000035-False-1"));
            host.Tap(Home + "Btns/RecruitBtn");
            // The draw shows Mask while it animates; three seconds of frames let it finish and
            // hide it.
            host.Tap("UIRecruit(Clone)/OneBtn");
            Assert.True(host.Find("UIRecruit(Clone)/Mask").activeSelf);
            host.Seconds(3);

            Dictionary<int, Local_Skill> skills = Get<LocalSkillComponent>().Get();
            // Exactly one skill is held after the draw. It is not IsWar and is due about six hours
            // from now, within a 5 s margin.
            Local_Skill skill = Assert.Single(skills.Values);
            Assert.False(skill.IsWar);
            Assert.InRange(skill.DueDate - Get<BinaryComponent>().GetTime(), 6 * 3600 - 5, 6 * 3600);
            Transform grid = host.Find("UIRecruit(Clone)/Grid").transform;
            // The highlighted cell is the grid child that has a SelImg, and its index in SkillCfg
            // order gives the drawn skill's id. Draws drop from 5 to 4.
            int held = Enumerable.Range(0, grid.childCount).Single(i => grid.GetChild(i).Find("SelImg") != null);
            Assert.Equal(skill.SkillID, Get<ConfigComponent>().GetAll(typeof(SkillCfg))[held].Id);
            Assert.Equal(4, Get<LocalRecruitComponent>().GetCount());
            Assert.Equal("可抽取次数 * <color=red>4</color>", host.Text("UIRecruit(Clone)/CountTex"));
            Assert.False(host.Find("UIRecruit(Clone)/Mask").activeSelf);
            host.NoErrors();
        }

        [Fact]
        public void RecruitWithoutDrawsRefusesAndAdGivesTwenty()
        {
            using GameHost host = Start(("ETHotfix.LocalRecruitInfo", Today + "-0-0"));
            host.Tap(Home + "Btns/RecruitBtn");
            // With zero draws the Mask never shows, and only the refusal notice appears.
            host.Tap("UIRecruit(Clone)/OneBtn");
            Assert.False(host.Find("UIRecruit(Clone)/Mask").activeSelf);
            Assert.Contains("无抽取次数", host.Notices(() => true));

            // Watching the ad grants 20 draws, counts one ad, and starts the 2-minute countdown on
            // the button.
            host.Tap("UIRecruit(Clone)/AdsBtn");
            host.Frames(1);
            Assert.Equal(20, Get<LocalRecruitComponent>().GetCount());
            Assert.Equal(1, Get<LocalPlayerComponent>().Get().AdsCount);
            Assert.Equal("可抽取次数 * <color=red>20</color>", host.Text("UIRecruit(Clone)/CountTex"));
            Assert.Contains(host.Text("UIRecruit(Clone)/AdsBtn/adsTex"), new[] { "00:02:00", "00:01:59" });

            // The 120 s recruit timer holds the next ad back.
            host.Tap("UIRecruit(Clone)/AdsBtn");
            host.Frames(1);
            Assert.Equal(20, Get<LocalRecruitComponent>().GetCount());
            host.NoErrors();
        }

    }
}
