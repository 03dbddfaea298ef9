using static Tests.BootTests;

namespace Tests
{
    /// <summary>The ads panel (job B7), the boost-item store, the reward ads and the save records (issue 4).</summary>
    public class AdsTests
    {
        private const string Row = "UIAds(Clone)/Content/Item";

        [Fact]
        public void AdsPanelRowsGrantAfterAnAdThenWait()
        {
            using GameHost host = Start();
            Local_PlayInfo player = Get<LocalPlayerComponent>().Get();
            JLAdsComponent items = Get<JLAdsComponent>();
            host.Tap("UIHome(Clone)/Btns/AdsBtn");
            Assert.Equal("获得自动令 * 1。  作用：自动攻击15分钟", host.Text(Row + "1/Dectex"));
            Assert.Equal("作用：获得仙石 * 2000", host.Text(Row + "6/Dectex"));

            host.Tap(Row + "1/adsBtn");
            host.Frames(1);
            Assert.Equal(10, items.GetCount(18001001));
            Assert.Equal("10", host.Text("UIHome(Clone)/Content/Row1/Prop/CountTex"));
            Assert.Contains(host.Text(Row + "1/adsBtn/AdsTex"), new[] { "00:05:00", "00:04:59" });
            host.Tap(Row + "1/adsBtn");
            host.Frames(1);
            Assert.Equal(10, items.GetCount(18001001));

            host.Tap(Row + "6/adsBtn");
            Assert.Equal(2000, player.DiamondsCount);
            Assert.Equal(2, player.AdsCount);

            // Ad-free: the row grants at once, no ad is played.
            Get<VipAdsComponent>().Set();
            host.Tap(Row + "2/adsBtn");
            Assert.Equal(10, items.GetCount(18001002));
            Assert.Equal(2, player.AdsCount);

            host.Tap("UIAds(Clone)/Close");
            Assert.Null(host.Find("UIAds(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void BoostItemStoreCountsChecksSubtractsAndSaves()
        {
            using GameHost host = Start();
            JLAdsComponent items = Get<JLAdsComponent>();
            Assert.Equal(0, items.GetCount(18001003));

            items.Add(18001003, 2);
            items.Add(18001003, 1);
            Assert.True(items.Check(18001003, 3));
            Assert.False(items.Check(18001003, 4));
            items.Sub(18001003, 2);
            Assert.Equal(1, items.GetCount(18001003));
            Assert.Equal("18001003-1|", host.ReadPrefs()["ETHotfix.Local_Ads"]);

            items.Sub(18001003, 5);
            Assert.Equal(0, items.GetCount(18001003));
            Assert.False(items.Get().dic.ContainsKey(18001003));
            Assert.Equal("|", host.ReadPrefs()["ETHotfix.Local_Ads"]);
            host.NoErrors();
        }

        [Fact]
        public void RewardAdsGrantTheirKindOfReward()
        {
            using GameHost host = Start();
            JLAdsComponent ads = Get<JLAdsComponent>();
            Local_PlayInfo player = Get<LocalPlayerComponent>().Get();
            long now = Get<BinaryComponent>().GetTime();

            ads.ShowAds(AdsType.ShangHai);
            ads.ShowAds(AdsType.XianShi);
            ads.ShowAds(AdsType.ZhaoMu);
            ads.ShowGift().Coroutine();
            host.Frames(2);

            Assert.Equal(10, ads.GetCount(18001003));
            Assert.InRange(ads.Get().otherDic[18001003].NxtTime, now + 300, now + 302);
            Assert.InRange(ads.Get().otherDic[18002002].NxtTime, now + 300, now + 302);
            Assert.Equal(2000, player.DiamondsCount);
            Assert.Equal(25, Get<LocalRecruitComponent>().GetCount());
            Assert.Equal(4, player.AdsCount);
            Assert.Contains("18001003-10|", host.ReadPrefs()["ETHotfix.Local_Ads"]);

            // Shop row 0: 5-7 strengthening stones of one tier, shown by UIReward.
            Local_Bag stones = Assert.Single(Get<LocalUIBagComponent>().GetAll().Values);
            Assert.InRange(stones.Count, 5, 7);
            Assert.EndsWith("强化石 * " + stones.Count, host.Text("UIReward(Clone)/conTex"));
            host.NoErrors();
        }

        [Fact]
        public void SaveRecordsSurviveARestart()
        {
            GameHost host = Start();
            LocalPlayerComponent player = Get<LocalPlayerComponent>();
            LocalUIBagComponent bag = Get<LocalUIBagComponent>();
            player.ChangePlay_Gold(1234567);
            player.ChangePlay_Dis(890);
            player.ChangePlay_XiuWei(42);
            player.ChangePlay_ResetHP(130000000);
            player.ChangePlay_BossID(11000002);
            player.ChangePlay_BossHP(1000);
            host.Tap("UIMenu(Clone)/Bottom/BagBtn");
            bag.Add(Local_BagType.Eq, 13030004);
            bag.Add(Local_BagType.Eq, 13050005);
            bag.Add(Local_BagType.Goods, 18000002, 3);
            Local_Bag armour = bag.GetAll().Values.Single(b => b.ID == 13050005);
            bag.StrenEq(armour.OnlyID);
            bag.WearEq(armour.eqType, armour);
            Get<LocalSkillComponent>().Add(90000038);
            Get<LocalXXComponent>().Add(17000001, 3);
            Get<JLAdsComponent>().Add(18001004, 7);
            Get<JLAdsComponent>().ShowAds(AdsType.JinBi);
            Get<DoubleComponent>().Add(18001002, 900);
            Get<DoubleComponent>().AddLiXian(18001005, 7200);
            host.Seconds(1.2);
            string[] saved = Records();

            using GameHost next = host.Restart();
            next.Frames(2);
            Assert.Equal(saved, Records());
            Assert.Contains("-13050005-1-2-0-5", saved[2]);
            next.NoErrors();
        }

        /// <summary>The state held by each record, as its saved string.</summary>
        private static string[] Records()
        {
            LocalUIBagComponent bag = Get<LocalUIBagComponent>();
            DoubleComponent boosts = Get<DoubleComponent>();
            return new[]
            {
                Get<LocalPlayerComponent>().Get().ToString(),
                bag.Get().ToString(),
                bag.GetWears().ToString(),
                new Local_SkillInfo { skills = Get<LocalSkillComponent>().Get() }.ToString(),
                Get<LocalXXComponent>().Get().ToString(),
                Get<JLAdsComponent>().Get().ToString(),
                boosts.Get(18001002) + " " + boosts.Get(18001005),
            };
        }
    }
}
