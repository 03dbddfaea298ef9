/*
 * Tests the shop panel inside the bag screen: rows 1 to 3 roll enhancement stones, row 4 rolls one
 * piece of gear, and each row's Buy button spends diamonds instead of watching an ad. Items and
 * Player come from BagTests; StonesShownAndGranted and Close check that the reward view's text
 * matches what was granted and that closing it repeats the text as a notice.
 */
using System.Text.RegularExpressions;
using static Tests.BagTests;

namespace Tests
{
    /// <summary>The shop panel of the bag screen and the reward view it opens.</summary>
    public class ShopTests
    {
        private const string Bag = "UIBag(Clone)/";
        /// <summary>
        /// Rows are named Item1 to Item4, so the row number is appended to this path.
        /// </summary>
        private const string Rows = Bag + "Shop/ScrollView/Viewport/Content/Item";
        private const string Reward = "UIReward(Clone)/";

        private static GameHost OpenShop(bool vip = false)
        {
            GameHost host = new GameHost();
            if (vip)
            {
                // The VIP flag is written before start so that rolls skip the ad.
                host.WritePref("ETHotfix.VipAdsComponent", "True");
            }
            host.Frames(10);
            host.Tap("UIMenu(Clone)/Bottom/BagBtn");
            host.Tap(Bag + "Shopbtn");
            return host;
        }

        /// <summary>
        /// Gives 0 when the item is not in the bag.
        /// </summary>
        private static int Held(int goodsId) => Items.Get(goodsId)?.Count ?? 0;

        /// <summary>
        /// Looks up the name of every Eq item in the bag in the RoleEqCfg config.
        /// </summary>
        private static string[] GearNames => Items.Get(Local_BagType.Eq).Values
            .Select(b => ((RoleEqCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), b.ID)).EqName).ToArray();

        /// <summary>Checks that row's stones were granted as the reward view says, then closes it.</summary>
        private static void StonesShownAndGranted(GameHost host, int min, int max, int[] before)
        {
            string text = host.Text(Reward + "conTex");
            Match m = Regex.Match(text, @"^(低|中|高)级强化石 \* (\d+)$");
            Assert.True(m.Success, text);
            // The tier is the position of the first character in the three-character string, 0 to
            // 2; for example the middle tier gives 1 and item 18000002.
            int tier = "低中高".IndexOf(m.Groups[1].Value), n = int.Parse(m.Groups[2].Value);
            Assert.InRange(n, min, max);
            // The bag must hold the count from before plus exactly n of that tier.
            Assert.Equal(before[tier] + n, Held(18000001 + tier));
            Close(host, text);
        }

        /// <summary>UIReward's Button removes the view and repeats its text as a notice.</summary>
        private static void Close(GameHost host, string text)
        {
            host.Tap(Reward + "Button");
            Assert.Null(host.Find("UIReward(Clone)"));
            Assert.Contains(text, host.SettledNotices());
        }

        private static int[] Stones() => new[] { Held(18000001), Held(18000002), Held(18000003) };

        [Fact]
        public void ShopAndBagButtonsSwapThePanels()
        {
            using GameHost host = OpenShop();
            Assert.True(host.Find(Bag + "Shop").activeSelf);
            Assert.False(host.Find(Bag + "Bag").activeSelf);

            host.Tap(Bag + "Bagbtn");

            Assert.False(host.Find(Bag + "Shop").activeSelf);
            Assert.True(host.Find(Bag + "Bag").activeSelf);
        }

        [Fact]
        public void EachRowsAdRollGrantsThatRowsTable()
        {
            using GameHost host = OpenShop();
            (int min, int max)[] stones = { (5, 7), (3, 4), (1, 2) };
            for (int i = 0; i < 3; i++)
            {
                int[] before = Stones();
                host.Tap(Rows + (i + 1) + "/Button");
                host.Frames(2);
                StonesShownAndGranted(host, stones[i].min, stones[i].max, before);
            }

            host.Tap(Rows + "4/Button");
            host.Frames(2);

            // Row 4 grants one piece of gear, so the bag holds exactly one Eq item whose name the
            // view shows.
            string gear = Assert.Single(GearNames);
            Assert.Equal(gear + " * 1", host.Text(Reward + "conTex"));
            Close(host, gear + " * 1");
            // Four rolls without VIP each count one ad; the VIP test expects 0.
            Assert.Equal(4, Player.AdsCount);
            host.NoErrors();
        }

        [Fact]
        public void VipRollGrantsWithoutAnAd()
        {
            using GameHost host = OpenShop(vip: true);
            int[] before = Stones();

            host.Tap(Rows + "3/Button");

            StonesShownAndGranted(host, 1, 2, before);
            Assert.Equal(0, Player.AdsCount);
            host.NoErrors();
        }

        [Fact]
        public void BuyingPays1888DiamondsOrGrantsNothing()
        {
            using GameHost host = OpenShop();
            // 1888 + 100 = 1988 diamonds, so a purchase leaves exactly 100.
            Player.DiamondsCount = 1888 + 100;

            host.Tap(Rows + "4/Buy");

            Assert.Equal(100, Player.DiamondsCount);
            string gear = Assert.Single(GearNames);
            Assert.Equal(gear + " * 1", host.Text(Reward + "conTex"));
            Close(host, gear + " * 1");

            // With 100 diamonds left, the row 1 purchase is refused with a notice.
            host.Tap(Rows + "1/Buy");

            Assert.Contains("仙石数量不够！", host.SettledNotices());
            Assert.Equal(100, Player.DiamondsCount);
            // The bag still holds only the gear bought before, and no reward view opens.
            Assert.Single(Items.GetAll());
            Assert.Null(host.Find("UIReward(Clone)"));
            host.NoErrors();
        }
    }
}
