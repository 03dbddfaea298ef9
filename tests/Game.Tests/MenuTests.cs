/*
 * Drives the main menu of a running game: the bottom tabs that swap screens and move a highlight,
 * the top bar that mirrors gold and diamonds, the one-time new-player gift, and the boss attack
 * button with its cooldown. Each test writes a save to prefs before the first frames so the game
 * loads it at start, then taps objects by hierarchy path and checks both the scene and the
 * LocalPlayerComponent data.
 */
namespace Tests
{
    /// <summary>The bottom menu and currency bar, the new-player gift and the attack button.</summary>
    public class MenuTests
    {
        private const string Menu = "UIMenu(Clone)/Bottom/";
        private const string Hit = "UIAutoBoss(Clone)/HitBoss";
        /// <summary>
        /// All five tab names, so each tap can check that the highlight sits under exactly one of
        /// them.
        /// </summary>
        private static readonly string[] Tabs = { "ZYBtn", "CCBtn", "BagBtn", "ShopBtn", "BBXBtn" };

        [Fact]
        public void TabsSwapScreensMoveTheHighlightAndTheBarFollowsTheCurrencies()
        {
            using GameHost host = new GameHost();
            // Written before any frame runs, so start-up loads gold 12345 and diamonds 678 from
            // this save.
            host.WritePref("ETHotfix.Local_PlayInfo", Save(12345, 678));
            host.Frames(5);
            Assert.Equal("12345", host.Text("UIMenu(Clone)/Top/GoldTex"));
            Assert.Equal("678", host.Text("UIMenu(Clone)/Top/DisTex"));

            // Holds the screen shown before each tap, starting on home, so every step checks that
            // the previous screen was hidden.
            string last = "UIHome(Clone)";
            foreach ((string tab, string screen) in new[] { ("CCBtn", "UISkill(Clone)"), ("BagBtn", "UIBag(Clone)"),
                ("ShopBtn", "UIXianX(Clone)"), ("BBXBtn", "UISet(Clone)"), ("ZYBtn", "UIHome(Clone)") })
            {
                host.Tap(Menu + tab);
                host.Frames(1);
                Assert.True(host.Find(screen).activeSelf, screen + " not shown");
                Assert.False(host.Find(last).activeSelf, last + " still shown");
                foreach (string other in Tabs)
                {
                    // The highlight sprite must exist under the tapped tab and be absent (Find
                    // returns null) under the other four.
                    Assert.Equal(other == tab, host.Find(Menu + other + "/Select_Yellow_Sprite(Clone)") != null);
                }
                last = screen;
            }
            // Tapping the tab on show keeps its screen.
            host.Tap(Menu + "ZYBtn");
            // No frame passes before this check, so tapping the tab already on show must not hide
            // its screen even for one frame.
            Assert.True(host.Find("UIHome(Clone)").activeSelf);

            LocalPlayerComponent player = Game.Scene.GetComponent<LocalPlayerComponent>();
            // 12345 + 5 = 12350 and 678 - 8 = 670; no frame is run, so the bar must update as soon
            // as the values change.
            player.ChangePlay_Gold(5);
            player.ChangePlay_Dis(-8);
            Assert.Equal("12350", host.Text("UIMenu(Clone)/Top/GoldTex"));
            Assert.Equal("670", host.Text("UIMenu(Clone)/Top/DisTex"));
            host.NoErrors();
        }

        [Fact]
        public void NewPlayerGiftGrantsOnceAndIsNotOfferedAgain()
        {
            // Not a using declaration, because Restart hands back a new host; finally disposes
            // whichever host is current.
            GameHost host = new GameHost();
            try
            {
                host.Frames(5);
                Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
                long gold = info.GoldCount;
                int dis = info.DiamondsCount;

                // No save was written, so a fresh player starts with the gift view open.
                host.Tap("UIGift(Clone)/quedingBtn");

                Assert.Equal(gold + 2000000, info.GoldCount);
                Assert.Equal(dis + 16666, info.DiamondsCount);
                // EqIds sorts the ids, so the order of the bag does not matter.
                Assert.Equal(new[] { 13030004, 13050005 }, EqIds());
                Assert.True(info.NewGift);
                Assert.Null(host.Find("UIGift(Clone)"));

                host.Frames(11);
                // After the restart the gift stays taken: no view, NewGift still true and the same
                // two gear ids loaded.
                host = host.Restart();
                host.Frames(5);
                Assert.Null(host.Find("UIGift(Clone)"));
                Assert.True(Game.Scene.GetComponent<LocalPlayerComponent>().Get().NewGift);
                Assert.Equal(new[] { 13030004, 13050005 }, EqIds());
                host.NoErrors();
            }
            finally
            {
                host.Dispose();
            }
        }

        [Fact]
        public void AttackButtonHitsForGoldThenRestsHalfASecond()
        {
            using GameHost host = new GameHost();
            // Starting at zero gold means the gold after one hit is the hit's reward alone.
            host.WritePref("ETHotfix.Local_PlayInfo", Save(0, 0));
            host.Frames(5);
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            Button button = host.Find(Hit).GetComponent<Button>();
            long hp = info.CurBossHP;

            host.Tap(Hit);

            // Attack 10000 (+-10 %, no crit); boss 1 pays 2e7 gold for its 1e8 HP.
            long damage = hp - info.CurBossHP;
            // Attack 10000 at plus or minus 10 % gives a range of 9000 to 11000.
            Assert.InRange(damage, 9000, 11000);
            // 2e7 gold over 1e8 HP is 1 gold per 5 HP, so 10000 damage pays 2000; plus or minus 1
            // allows for rounding.
            Assert.InRange(info.GoldCount, damage / 5 - 1, damage / 5 + 1);
            Assert.False(button.interactable);
            // The floating text uses the same formatting as GetNumber, and one of the eight Money
            // labels must be active and show it.
            string shown = Game.Scene.GetComponent<BinaryComponent>().GetNumber(info.GoldCount);
            Assert.Contains(Enumerable.Range(1, 8), i => host.Find("UIAutoBoss(Clone)/HitMoney/Money" + i).activeSelf
                && host.Text("UIAutoBoss(Clone)/HitMoney/Money" + i) == shown);
            // At 0.4 s the button is still locked; after 0.15 s more (0.55 s in all) the half
            // second has passed and the second tap counts.
            host.Seconds(0.4);
            Assert.False(button.interactable);
            host.Seconds(0.15);
            host.Tap(Hit);
            // A strictly lower HP than after the first hit proves that the second tap dealt
            // damage.
            Assert.True(info.CurBossHP < hp - damage);
            host.NoErrors();
        }

        private static int[] EqIds()
        {
            // Keeps only the bag entries of type Eq and returns their ids in ascending order.
            return Game.Scene.GetComponent<LocalUIBagComponent>().GetAll().Values
                    .Where(b => b.Type == Local_BagType.Eq).Select(b => b.ID).OrderBy(id => id).ToArray();
        }

        /// <summary>A Local_PlayInfo save at level 1 on boss 1 that took the gift (no auto attack).</summary>
        private static string Save(long gold, int dis)
        {
            // The second field is the diamonds and the third is the gold, as the parameters show.
            return $"1-{dis}-{gold}-11000001-11000001-100000000-70000001-True-0-61000001-0";
        }
    }
}
