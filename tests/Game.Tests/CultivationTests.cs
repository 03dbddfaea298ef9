/*
 * Drives the cultivation screen and its materials bag from saves built by a local Start that fixes
 * gold, XiuWei, level and held materials. The tests tap the attack button until material drops
 * reach the log, pay for advances and breakthroughs, and check the player fields, the materials
 * dictionary and the notices. They also check texts on the cultivation screen and on the hidden
 * bag screen. Because the breakthrough outcome is random, that test restores its state by hand
 * between tries.
 */
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>The cultivation screen (UIXianX), its materials bag and the home cultivation log.</summary>
    public class CultivationTests
    {
        private const string XX = "UIXianX(Clone)/";
        private const string Hit = "UIAutoBoss(Clone)/HitBoss";

        [Fact]
        public void MaterialDropsFromHitsAreLoggedAndCreditXiuWei()
        {
            using GameHost host = Start(0, 0, 70000001);
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            host.Tap("UIMenu(Clone)/Bottom/ShopBtn");

            // Every 6 to 11 hits of the attack button find a material ("UpdateXianData").
            long xiuWei = 0;
            // HitTex shows the line before the newest one, so it starts empty.
            string lastLine = "";
            for (int drop = 1; drop <= 2; drop++)
            {
                string log = XX + "Grid/Log" + drop;
                // Up to 12 taps, about half a second apart, cover the 6 to 11 hits a drop needs.
                for (int i = 0; i < 12 && host.Text(log) == ""; i++)
                {
                    host.Tap(Hit);
                    host.Seconds(0.55);
                }
                // The groups capture the material name, its count and the XiuWei gained.
                Match m = Regex.Match(host.Text(log), @"^消耗(.+) \* (\d+)， 修为值 \+ (\d+)$");
                Assert.True(m.Success, host.Text(log));
                xiuWei += long.Parse(m.Groups[3].Value);
                Assert.Equal(xiuWei, info.XiuWei);
                Assert.Equal(xiuWei.ToString(), host.Text(XX + "curValue"));
                // The newest drop line goes to HitTex2 while the previous one moves to HitTex.
                Assert.Equal(lastLine, host.Text("UIHome(Clone)/Hit/HitTex"));
                lastLine = $"获得： {m.Groups[1].Value} * {m.Groups[2].Value}";
                Assert.Equal(lastLine, host.Text("UIHome(Clone)/Hit/HitTex2"));
            }
            host.NoErrors();
        }

        [Fact]
        public void AdvancePaysXiuWeiAndGoldOrRefusesAndTheBagTopFollows()
        {
            using GameHost host = Start(25000, 600, 70000001);
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            host.Tap("UIMenu(Clone)/Bottom/BagBtn");
            Assert.Equal("练气一层", host.Text("UIBag(Clone)/Top/NameBg/NameTex"));
            host.Tap("UIMenu(Clone)/Bottom/ShopBtn");
            // At this level only advancing is offered, so the breakthrough button is hidden.
            Assert.False(host.Find(XX + "tpBtn").activeSelf);

            host.Tap(XX + "jsBtn");
            // Advancing cost 500 XiuWei (600 to 100) and 10000 gold (25000 to 15000), and the next
            // level needs 1000 XiuWei.
            Assert.Equal((70000002, 100L, 15000L), (info.Lv, info.XiuWei, info.GoldCount));
            Assert.Equal("练气二层", host.Text(XX + "NameTex"));
            Assert.Equal("修为值 * 1.00K", host.Text(XX + "conTex/Need1"));
            Assert.Contains(" 晋升成功！", host.Notices(() => true));
            // "UpdatePlayLV": the hidden bag shows the new name and level 2's 5 % more attack.
            Assert.Equal("练气二层", host.Text("UIBag(Clone)/Top/NameBg/NameTex"));
            Assert.Equal("10500", host.Text("UIBag(Clone)/Top/Propertys/AtkTex"));

            // With 100 XiuWei the advance is refused. With 1000 XiuWei the 15000 gold is still
            // short, and nothing changes.
            host.Tap(XX + "jsBtn");
            Assert.Equal(new[] { " 修为值不足！" }, host.Notices(() => true));
            info.XiuWei = 1000;
            host.Tap(XX + "jsBtn");
            Assert.Equal(new[] { " 灵石不足！" }, host.Notices(() => true));
            Assert.Equal((70000002, 1000L, 15000L), (info.Lv, info.XiuWei, info.GoldCount));
            host.NoErrors();
        }

        [Fact]
        public void BreakthroughTakesMaterialsAndEitherSucceedsOrFails()
        {
            using GameHost host = Start(50000, 2000, 70000003, "17000001-3");
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            Dictionary<int, int> gods = Game.Scene.GetComponent<LocalXXComponent>().Get().goods;
            host.Tap("UIMenu(Clone)/Bottom/ShopBtn");
            // At this level only breakthrough is offered.
            Assert.False(host.Find(XX + "jsBtn").activeSelf);
            Assert.Equal("聚灵草 * 2", host.Text(XX + "conTex/Need4"));

            // With 3 筑基丹 but no 聚灵草 the try is refused, and the 3 are kept.
            host.Tap(XX + "tpBtn");
            Assert.Equal(new[] { "突破物资不足！" }, host.Notices(() => true));
            Assert.Equal(3, gods[17000001]);

            // Level 3 needs 2000 XiuWei, 50000 gold, 3 筑基丹 and 2 聚灵草 and succeeds at 60 %.
            LocalXXComponent xx = Game.Scene.GetComponent<LocalXXComponent>();
            bool won = false, lost = false;
            for (int i = 0; i < 40 && !(won && lost); i++)
            {
                // The level, XiuWei, gold and materials are restored whenever a success moved the
                // level or the held materials fall short. UpdateLv then redraws the screen for the
                // restored values.
                if (info.Lv != 70000003 || !xx.CheckTuPo(1))
                {
                    (info.Lv, info.XiuWei, info.GoldCount) = (70000003, 2000, 50000);
                    xx.Add(17000001, 30);
                    xx.Add(17000002, 20);
                    Game.Scene.GetComponent<UIComponent>().Get("UIXianX").GetComponent<UIXXComponent>().UpdateLv();
                }
                // left counts what remains after a try consumes 3 and 2. With 33 and 20 held, 48
                // remain.
                int left = gods[17000001] - 3 + gods[17000002] - 2;
                host.Tap(XX + "tpBtn");
                string[] notices = host.Notices(() => true);
                if (info.Lv == 70000004)
                {
                    won = true;
                    // On success the leftovers turn into 15 XiuWei each: 48 left gives 720. The
                    // costs are paid, so XiuWei ends at exactly that amount, gold is 0 and the
                    // dictionary is empty.
                    Assert.Equal(new[] { "获得修为值 * " + left * 15, " 突破成功！" }, notices);
                    Assert.Equal((left * 15L, 0L), (info.XiuWei, info.GoldCount));
                    Assert.Empty(gods);
                    Assert.True(host.Find(XX + "jsBtn").activeSelf);
                    Assert.Equal("筑基一层", host.Text(XX + "NameTex"));
                }
                else
                {
                    lost = true;
                    // A failure costs only the materials: level, XiuWei and gold stay.
                    Assert.Equal(new[] { " 突破失败！" }, notices);
                    Assert.Equal((70000003, 2000L, 50000L), (info.Lv, info.XiuWei, info.GoldCount));
                    Assert.Equal(left, gods[17000001] + gods[17000002]);
                }
            }
            // Forty tries at 60 % make it near certain that both outcomes occur.
            Assert.True(won && lost);
            host.NoErrors();
        }

        [Fact]
        public void MaterialsBagListsWhatIsHeldAndCloses()
        {
            using GameHost host = Start(0, 0, 70000001, "17000001-3;17000003-1");
            host.Tap("UIMenu(Clone)/Bottom/ShopBtn");
            host.Tap(XX + "BagBtn");

            Assert.Equal("筑基丹 * 3", host.Text("UIXXBag(Clone)/Dec/Item1"));
            Assert.Equal("凝金果 * 1", host.Text("UIXXBag(Clone)/Dec/Item2"));
            // Only two materials are held, so the third line is hidden.
            Assert.False(host.Find("UIXXBag(Clone)/Dec/Item3").activeSelf);

            host.Tap("UIXXBag(Clone)/Close");
            Assert.Null(host.Find("UIXXBag(Clone)"));
            host.NoErrors();
        }

        /// <summary>
        /// Starts on a save that took the gift (no auto attack) and holds one unequipped skill, so
        /// nothing but the test changes gold or XiuWei.
        /// </summary>
        private static GameHost Start(long gold, long xiuWei, int lv, string materials = "")
        {
            GameHost host = new GameHost();
            // The given gold, XiuWei and level are placed into the player save, which has the gift
            // already taken.
            host.WritePref("ETHotfix.Local_PlayInfo", $"1-0-{gold}-11000001-11000001-100000000-{lv}-True-{xiuWei}-61000001-0");
            // The one skill is listed but not worn and expires an hour later, so it neither
            // attacks nor runs out during a test.
            host.WritePref("ETHotfix.Local_SkillInfo", $"90000037-False-{DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600}");
            host.WritePref("ETHotfix.Local_XiuWei", materials);
            host.Frames(5);
            return host;
        }

    }
}
