/*
 * Opens the bag screen on saves written as preferences before the first frame. It then taps cells,
 * buttons and the confirm dialog, and checks both the shown texts and the components behind them.
 * Items and Player read the live Game.Scene, so each test works on the host it just started. Rows
 * reads only the active children of Left/Grid, so hidden rows such as the strengthen cost are left
 * out of its length and indices. The tests cover selecting, wearing, taking off, selling,
 * strengthening and raising the combat level.
 */
namespace Tests
{
    /// <summary>The bag screen (UIBag: list, Left, Top) and the confirm dialog it opens.</summary>
    public class BagTests
    {
        private const string Bag = "UIBag(Clone)/";
        private const string Left = Bag + "Bag/Left/";
        private const string Tip = "UITip(Clone)/";

        /// <summary>Starts on saved bag and worn items ("OnlyID-ID-Type-Atar-Count-eqType;...") and opens the bag.</summary>
        private static GameHost OpenBag(string bag, string wears = null)
        {
            GameHost host = new GameHost();
            // Both saves are written before any frame runs, so they are in place when the game
            // starts.
            host.WritePref("ETHotfix.Local_BagInfo", bag);
            if (wears != null)
            {
                host.WritePref("ETHotfix.Local_WearInfo", wears);
            }
            // Ten frames of startup run before the menu's bag button is tapped, and two more after
            // the tap let the bag screen fill.
            host.Frames(10);
            host.Tap("UIMenu(Clone)/Bottom/BagBtn");
            host.Frames(2);
            return host;
        }

        internal static LocalUIBagComponent Items => Game.Scene.GetComponent<LocalUIBagComponent>();

        internal static Local_PlayInfo Player => Game.Scene.GetComponent<LocalPlayerComponent>().Get();

        /// <summary>The shown Left/Grid rows.</summary>
        private static string[] Rows(GameHost host)
        {
            Transform grid = host.Find(Left + "Grid").transform;
            // Inactive rows are skipped, so a row the screen hides neither counts toward the
            // length nor shifts the indices the tests read.
            return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).gameObject)
                .Where(g => g.activeSelf).Select(g => g.GetComponent<Text>().text).ToArray();
        }

        private static bool Active(GameHost host, string path) => host.Find(path).activeInHierarchy;

        [Fact]
        public void CellsShowItemsAndTappingOneSelectsItIntoLeft()
        {
            using GameHost host = OpenBag("1-13020002-1-3-0-2;18000002-18000002-3-0-4-0");
            string cell1 = Bag + "Bag/ScrollView/Content/1/", cell2 = Bag + "Bag/ScrollView/Content/2/";

            Assert.Equal("eq_xuanyuzhui", host.Find(cell1 + "Icon").GetComponent<Image>().sprite.name);
            Assert.Equal("back_pz_2", host.Find(cell1 + "Kuan").GetComponent<Image>().sprite.name);
            // Gear shows its stars in Atar and no count, while goods show a count and no stars, as
            // the second cell confirms.
            Assert.Equal(("3", ""), (host.Text(cell1 + "Atar"), host.Text(cell1 + "Count")));
            Assert.Equal("goods_qhs_2", host.Find(cell2 + "Icon").GetComponent<Image>().sprite.name);
            Assert.Equal(("", "4"), (host.Text(cell2 + "Atar"), host.Text(cell2 + "Count")));
            // The first cell starts selected, so Left already describes it before any tap.
            Assert.True(Active(host, cell1 + "Sel") && !Active(host, cell2 + "Sel"));
            Assert.Equal("名字：玄玉坠", Rows(host)[0]);

            host.Tap(cell2 + "Kuan");

            Assert.True(!Active(host, cell1 + "Sel") && Active(host, cell2 + "Sel"));
            Assert.Equal(new[] { "名字：中级强化石", "品质：2阶", "作用：强化装备", "出售：灵石 * 300" }, Rows(host));
            // Goods offer only selling: the wear and strengthen buttons are hidden for them.
            Assert.True(Active(host, Left + "Btn/SellBtn") && !Active(host, Left + "Btn/WearBtn") && !Active(host, Left + "Btn/StrenBtn"));
            Assert.Equal("goods_qhs_2", host.Find(Left + "Cell/Icon").GetComponent<Image>().sprite.name);
            host.NoErrors();
        }

        [Fact]
        public void WearingMovesTheItemToItsSlotAndATakenSlotRefuses()
        {
            // Two helmets (quality 1, 1 star: attack row 1001, Act 500).
            using GameHost host = OpenBag("1-13010001-1-1-0-1;2-13010001-1-1-0-1");
            // 10000 is the attack with nothing worn. Wearing the helmet adds its 500 for 10500.
            Assert.Equal("10000", host.Text(Bag + "Top/Propertys/AtkTex"));

            host.Tap(Left + "Btn/WearBtn");

            // The worn helmet leaves bags, only OnlyID 2 remains, and the list no longer has a
            // second cell.
            Assert.Equal(1, Items.GetWears().wearEqs[EqType.TouBu].OnlyID);
            Assert.Equal(new long[] { 2 }, Items.Get().bags.Keys);
            Assert.True(Active(host, Bag + "Top/Eqs/Tou/Icon"));
            Assert.Equal("10500", host.Text(Bag + "Top/Propertys/AtkTex"));
            Assert.Null(host.Find(Bag + "Bag/ScrollView/Content/2"));

            // The second helmet, now selected, needs the same TouBu slot, so the wear is refused
            // with a notice and nothing moves.
            host.Tap(Left + "Btn/WearBtn");

            Assert.Contains("同类型装备已穿戴", host.SettledNotices());
            Assert.Equal(1, Items.GetWears().wearEqs[EqType.TouBu].OnlyID);
            Assert.Equal(new long[] { 2 }, Items.Get().bags.Keys);
            host.NoErrors();
        }

        [Fact]
        public void TakingOffAsksFirstAndCancelKeepsItWorn()
        {
            using GameHost host = OpenBag("", "1-13010001-1-1-0-1");
            Assert.Equal("10500", host.Text(Bag + "Top/Propertys/AtkTex"));

            // Tapping a worn slot's icon opens a two-button confirm instead of removing the item
            // at once.
            host.Tap(Bag + "Top/Eqs/Tou/Icon");
            Assert.True(Active(host, Tip + "quxiaoBtn"));
            Assert.Equal("是否卸下 <color=red>青木冠</color> ?", host.Text(Tip + "ConTex"));
            host.Tap(Tip + "quxiaoBtn");

            Assert.False(Active(host, "UITip(Clone)"));
            // Cancel closes the tip and the TouBu slot is still filled.
            Assert.True(Items.Check(EqType.TouBu));

            host.Tap(Bag + "Top/Eqs/Tou/Icon");
            host.Tap(Tip + "quedingBtn");

            Assert.False(Active(host, "UITip(Clone)"));
            Assert.False(Items.Check(EqType.TouBu));
            // Confirming returns the helmet to bags as OnlyID 1, and attack drops by its 500 back
            // to 10000.
            Assert.Equal(new long[] { 1 }, Items.Get().bags.Keys);
            Assert.False(Active(host, Bag + "Top/Eqs/Tou/Icon"));
            Assert.Equal("10000", host.Text(Bag + "Top/Propertys/AtkTex"));
            Assert.NotNull(host.Find(Bag + "Bag/ScrollView/Content/1"));

            // A confirm that opens a follow-up message leaves that message up.
            UITipComponent.Instance.Open(BtnType.Two, "是否卸下", null, () => UITipComponent.Instance.Open(BtnType.One, "已卸下", null, null));
            // The confirm action opens a one-button tip, and the dialog must stay up showing it
            // instead of closing after the callback.
            host.Tap(Tip + "quedingBtn");
            Assert.True(Active(host, "UITip(Clone)"));
            Assert.Equal("已卸下", host.Text(Tip + "ConTex"));
            host.NoErrors();
        }

        [Fact]
        public void GearChangeBeforeTheBagWasOpenedRefreshesNothing()
        {
            using GameHost host = new GameHost();
            host.Frames(10);
            // The event fires while UIBag was never opened, and its handler must not create the
            // screen.
            Game.EventSystem.Run("UpdateWearEq");
            Assert.Null(host.Find("UIBag(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void SellingPaysStarsTimesPriceForGearAndThePriceForGoods()
        {
            // 玄玉坠: SellPrice 3000 at 4 stars; 低级强化石: SellPrice 100.
            using GameHost host = OpenBag("1-13020002-1-4-0-2;18000001-18000001-3-0-1-0");
            long gold = Player.GoldCount;

            host.Tap(Left + "Btn/SellBtn");
            // The gear is sold first because it is the selected first cell, and the dialog names
            // it with a count of 1.
            Assert.Equal("是否出售<color=red>玄玉坠 * 1</color>", host.Text(Tip + "ConTex"));
            host.Tap(Tip + "quedingBtn");

            // The gear pays 15000 at 4 stars. The goods then pay their price of 100, for a total
            // of 15100, and the emptied list has no cells left.
            Assert.Equal(gold + 15000, Player.GoldCount);
            Assert.Equal(new long[] { 18000001 }, Items.Get().bags.Keys);

            host.Tap(Left + "Btn/SellBtn");
            host.Tap(Tip + "quedingBtn");

            Assert.Equal(gold + 15100, Player.GoldCount);
            Assert.Empty(Items.Get().bags);
            Assert.Null(host.Find(Bag + "Bag/ScrollView/Content/1"));
            host.NoErrors();
        }

        [Fact]
        public void StrengtheningChargesTheShownRowUntilDiamondsRunShort()
        {
            // Quality 1 at 3 stars: the next star's row 1004 costs 80, row 1005 costs 100.
            using GameHost host = OpenBag("1-13010001-1-3-0-1");
            // 80 diamonds pay exactly one step: afterwards the balance is 0 and the next step's
            // cost of 100 is shown, so the second tap is short.
            Player.DiamondsCount = 80;
            Assert.Equal("强化：仙石 * 80", Rows(host)[4]);

            host.Tap(Left + "Btn/StrenBtn");

            Assert.Equal(0, Player.DiamondsCount);
            Assert.Equal(4, Items.Get(1).Atar);
            Assert.Equal("星级：4", Rows(host)[2]);
            Assert.Equal("强化：仙石 * 100", Rows(host)[4]);
            Assert.Contains("强化成功", host.SettledNotices());

            host.Tap(Left + "Btn/StrenBtn");

            // The shortage shows a one-button tip with no cancel, and the stars stay at 4.
            Assert.Equal("强化物品数量不足", host.Text(Tip + "ConTex"));
            Assert.False(Active(host, Tip + "quxiaoBtn"));
            Assert.Equal(4, Items.Get(1).Atar);
            host.Tap(Tip + "quedingBtn");
            Assert.False(Active(host, "UITip(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void AtTheStarCapNoCostIsShownAndStrengtheningRefuses()
        {
            using GameHost host = OpenBag("1-13010001-1-50-0-1");
            Player.DiamondsCount = 100000;

            // At 50 stars the cost row is hidden, leaving five visible rows.
            Assert.Equal(5, Rows(host).Length);
            Assert.DoesNotContain(Rows(host), r => r.StartsWith("强化"));
            Assert.False(Active(host, Left + "Btn/StrenBtn"));
            // The hidden button's own guard.
            host.Find(Left + "Btn/StrenBtn").GetComponent<Button>().onClick.Invoke();

            // Invoking the hidden button's handler directly still refuses and spends nothing.
            Assert.Equal("已强化到最高等级了", host.Text(Tip + "ConTex"));
            Assert.Equal((50, 100000), (Items.Get(1).Atar, Player.DiamondsCount));
            host.NoErrors();
        }

        [Fact]
        public void CombatLevelUpPaysGoldOrSaysItIsShort()
        {
            using GameHost host = OpenBag("");
            // 149999 covers one step of 50000, leaving 99999, but not the next step's 100000, so
            // the second tap fails.
            Player.GoldCount = 149999;

            host.Tap(Bag + "Top/Propertys/LvBtn");

            Assert.Equal((61000002, 99999L), (Player.ZhanLiLV, Player.GoldCount));
            Assert.Equal("LV: 2", host.Text(Bag + "Top/NameBg/LvTex"));
            Assert.Equal("灵石 * 100000", host.Text(Bag + "Top/Propertys/LvTex"));
            // Level 2 raises attack from 10000 to 12000.
            Assert.Equal("12000", host.Text(Bag + "Top/Propertys/AtkTex"));
            Assert.Contains("战力等级提升 + 1", host.SettledNotices());

            Player.GoldCount = 99999;
            host.Tap(Bag + "Top/Propertys/LvBtn");

            Assert.Equal((61000002, 99999L), (Player.ZhanLiLV, Player.GoldCount));
            Assert.Contains("灵石数量不够", host.SettledNotices());
            host.NoErrors();
        }
    }
}
