/*
 * Runs the idle fight on prepared saves and measures each hit by the drop in CurBossHP and the
 * rise in GoldCount. Buff and skill expiry compare against wall-clock Unix seconds, so some tests
 * mix frame steps with real sleeps, each loop capped in time. The helpers wait for the next hit,
 * look up gear config by id, and read SkillEntityComponent's non-public hcData array by reflection
 * to get the material ids that skill casts can drop. The cases cover buffs, skill cooldowns and
 * expiry, boss kills, stopping the auto attack, and the drop table after a level change.
 */
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using static Tests.BootTests;

namespace Tests
{
    /// <summary>The idle fight: auto and manual attacks, buffs, skills, boss kills and drops.</summary>
    public class FightTests
    {
        private const string Hit = "UIAutoBoss(Clone)/HitBoss";
        private const string SkillPos = "UIBoss(Clone)/SkillPos/";

        /// <summary>A skill save with nothing equipped, so that no skill hits the boss.</summary>
        private static string Unequipped => $"90000037-False-{Now + 3600}";

        [Fact]
        public void BuffsAttackByThemselvesAndDoubleDamageAndGoldUntilTheyEnd()
        {
            // The three buffs end three wall-clock seconds from now.
            long end = Now + 3;
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", Unequipped),
                ("ETHotfix.LocalAdsDouble", $"18001001-{end};18001002-{end};18001003-{end}"));
            LocalPlayerComponent player = Get<LocalPlayerComponent>();
            Button hit = host.Find(Hit).GetComponent<Button>();
            float atk = Get<LocalUIBagComponent>().Get(AttType.Atk);
            // The auto-attack buff is active, so the manual button starts disabled.
            Assert.False(hit.interactable);

            // Auto attack, ShangHai and JinBi: twice the damage, twice the gold of that damage.
            for (int i = 0; i < 3; i++)
            {
                (long damage, long gold) = NextHit(host, player);
                // Damage is attack ±10 %, doubled, so 1.8 to 2.2 times atk, and the gold is twice
                // GetHitGold of that damage.
                Assert.InRange(damage, 1.8 * atk, 2.2 * atk);
                Assert.Equal((long)(player.GetHitGold(damage) * 2), gold);
            }

            Stopwatch clock = Stopwatch.StartNew();
            // Waits up to 6 s of real time for the buffs to expire, sleeping so that the wall
            // clock moves on.
            while (!hit.interactable && clock.ElapsedMilliseconds < 6000)
            {
                Thread.Sleep(50);
                host.Frames(3);
            }
            Assert.True(hit.interactable);
            long hp = player.Get().CurBossHP;
            host.Seconds(1);
            // No auto hit follows the expiry, so HP holds for a second.
            Assert.Equal(hp, player.Get().CurBossHP);

            long goldBefore = player.Get().GoldCount;
            host.Tap(Hit);
            long single = hp - player.Get().CurBossHP;
            // A manual hit with no buffs gives single damage of atk ±10 % and single gold.
            Assert.InRange(single, 0.9 * atk, 1.1 * atk);
            Assert.Equal(goldBefore + (long)player.GetHitGold(single), player.Get().GoldCount);
            host.NoErrors();
        }

        [Fact]
        public void EquippedSkillCastsAfterItsCooldownAndSometimesDropsAMaterial()
        {
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", $"90000035-True-{Now + 3600}"));
            LocalPlayerComponent player = Get<LocalPlayerComponent>();
            long hp = player.Get().CurBossHP;

            // There is no cast within 4.8 s, and by 6.6 s the first cast has landed.
            host.Seconds(4.8);
            Assert.Equal(hp, player.Get().CurBossHP);
            host.Seconds(1.8);

            // Attack 8000 x JiNeng 10/10, +-20 %, level bonus 0; no gold multiplier.
            long damage = hp - player.Get().CurBossHP;
            // 8000 × 10/10 = 8000, and ±20 % gives 6400 to 9600.
            Assert.InRange(damage, 6400, 9600);
            Assert.Equal((long)player.GetHitGold(damage), player.Get().GoldCount);
            // The skill effect's label shows the damage with a minus sign.
            Assert.Equal("-" + damage, host.Text(SkillPos + "Skill_Sword(Clone)/skillName"));

            // Every 5-10 casts a material of the next breakthrough (TuPo 1) drops.
            host.Seconds(47);
            // The 47 s allow enough casts for a drop, and drops come only from TuPo 1's materials,
            // 17000001 and 17000002.
            Assert.NotEmpty(Get<LocalXXComponent>().Get().goods);
            Assert.All(Get<LocalXXComponent>().Get().goods.Keys, id => Assert.Contains(id, new[] { 17000001, 17000002 }));
            host.NoErrors();
        }

        [Fact]
        public void KillingTheBossMovesToTheNextAtFullHpAndDropsGear()
        {
            using GameHost host = Start(("ETHotfix.Local_PlayInfo", "1-0-0-11000001-11000001-1-70000001-True-0-61000001-0"),
                ("ETHotfix.Local_SkillInfo", Unequipped));
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            LocalUIBagComponent bag = Get<LocalUIBagComponent>();

            // With boss HP 1 one tap kills it. Boss 11000002 follows at its full 130000000 HP, and
            // the max boss id moves with it.
            host.Tap(Hit);
            Assert.Equal(new long[] { 11000002, 11000002, 130000000 }, new long[] { info.CurBossID, info.MaxBossID, info.CurBossHP });
            Assert.Equal("赤焰虎王", host.Text("UIHome(Clone)/Boss/BossName"));
            Assert.Equal(1f, host.Find("UIBoss(Clone)/BooldSlider").GetComponent<Slider>().value);
            // The kill drops exactly one gear of quality 1 or 2, which a notice slot announces
            // within 0.6 s.
            RoleEqCfg gear = Gear(Assert.Single(bag.GetAll().Values).ID);
            Assert.InRange(gear.Quality, 1, 2);
            host.Seconds(0.6);
            Assert.Contains(Enumerable.Range(1, 5), i => host.Find("UIShow(Clone)/item" + i).activeSelf
                && host.Text("UIShow(Clone)/item" + i + "/showText") == "获得 * " + gear.EqName);

            // Reaching boss 11000030 draws from the better pool.
            info.CurBossID = 11000029;
            // HP 1 again lets one tap move from 11000029 to 11000030. That kill adds a second gear
            // of quality 3 or 4.
            info.CurBossHP = 1;
            host.Tap(Hit);
            Assert.Equal(11000030, info.CurBossID);
            Assert.Equal(2, bag.GetAll().Count);
            Assert.InRange(bag.GetAll().Values.Select(b => Gear(b.ID).Quality).Max(), 3, 4);
            host.NoErrors();
        }

        [Fact]
        public void ExpiredSkillsLeaveTheFightAndCanBeWornAgain()
        {
            long now = Now;
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", $"90000035-True-{now - 10};90000036-True-{now + 1};90000037-False-{now + 1}"));
            LocalSkillComponent skills = Get<LocalSkillComponent>();
            // 90000035 had already expired at start, so it is gone after loading and its effect
            // never appears, while worn 90000036 shows its effect.
            Assert.Null(skills.GetOne(90000035));
            Assert.Null(host.Find(SkillPos + "Skill_Sword(Clone)"));
            Assert.NotNull(host.Find(SkillPos + "Skill_Fire(Clone)"));

            // The worn and the listed skill run out while playing.
            Stopwatch clock = Stopwatch.StartNew();
            // Both remaining skills expire one second after start, so this waits up to 4 s of real
            // time.
            while (skills.Get().Count > 0 && clock.ElapsedMilliseconds < 4000)
            {
                Thread.Sleep(50);
                host.Frames(1);
            }
            host.Frames(2);
            Assert.Empty(skills.Get());
            Assert.Null(host.Find(SkillPos + "Skill_Fire(Clone)"));
            // With every skill gone, the saved skill list is written empty.
            Assert.Equal("", host.ReadPrefs()["ETHotfix.Local_SkillInfo"]);

            // Drawn again later and worn on the skill screen.
            skills.Add(90000036);
            // The added skill is listed unworn, and the skill screen's first cell wears it again,
            // bringing its effect back.
            host.Frames(2);
            host.Tap("UIMenu(Clone)/Bottom/CCBtn");
            host.Tap("UISkill(Clone)/ScrollView/Content/1/Kuan");
            host.Tap("UISkill(Clone)/View/panel/Btns/WearBtn");
            host.Frames(2);
            Assert.True(skills.GetOne(90000036).IsWar);
            Assert.NotNull(host.Find(SkillPos + "Skill_Fire(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void RenewingTheNextSkillToRunOutKeepsIt()
        {
            long now = Now;
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", $"90000036-True-{now + 1};90000037-False-{now + 2}"));
            LocalSkillComponent skills = Get<LocalSkillComponent>();

            // Drawn again: six more hours for it, and the other one is the next to run out.
            skills.Add(90000036);
            // Adding 90000036 again extends it, so only 90000037 runs out at two seconds while the
            // renewed skill and its effect stay.
            Stopwatch clock = Stopwatch.StartNew();
            while (skills.GetOne(90000037) != null && clock.ElapsedMilliseconds < 4000)
            {
                Thread.Sleep(50);
                host.Frames(1);
            }
            host.Frames(2);
            Assert.Null(skills.GetOne(90000037));
            Assert.NotNull(skills.GetOne(90000036));
            Assert.NotNull(host.Find(SkillPos + "Skill_Fire(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void RemovedBossScreenStopsAttackingByItself()
        {
            using GameHost host = Start(("ETHotfix.Local_SkillInfo", Unequipped), ("ETHotfix.LocalAdsDouble", $"18001001-{Now + 60}"));
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            long hp = info.CurBossHP;
            // The auto-attack buff lasts 60 s, so HP drops within half a second.
            host.Seconds(0.5);
            Assert.True(info.CurBossHP < hp);

            // After the event, half a second lets any pending hit land, then HP must hold for a
            // full second.
            Game.EventSystem.Run("UninstallUIAutoBoss");
            host.Seconds(0.5);
            hp = info.CurBossHP;
            host.Seconds(1);
            Assert.Equal(hp, info.CurBossHP);
            host.NoErrors();
        }

        [Fact]
        public void SecondStarterSkillIsInTheFightAndCanBeTakenOff()
        {
            using GameHost host = new GameHost();
            host.Frames(10);
            host.Seconds(1.2);
            // A new player starts with the second starter skill worn and its effect present.
            Assert.NotNull(host.Find(SkillPos + "Skill_Fire(Clone)"));

            host.Tap("UIMenu(Clone)/Bottom/CCBtn");
            host.Tap("UISkill(Clone)/Cells2/Slot2");
            Assert.Equal("火球术", host.Text("UISkill(Clone)/View/panel/data/NameTex"));
            host.Tap("UISkill(Clone)/View/panel/Btns/TakeOffBtn");
            host.Frames(2);
            Assert.False(Get<LocalSkillComponent>().GetOne(90000036).IsWar);
            Assert.Null(host.Find(SkillPos + "Skill_Fire(Clone)"));
            host.NoErrors();
        }

        [Fact]
        public void AdvancingALevelRebuildsTheSkillDropTableFromTheNextBreakthrough()
        {
            using GameHost host = Start(("ETHotfix.Local_PlayInfo", "1-0-10000000-11000001-11000001-100000000-70000003-True-100000-61000001-0"),
                ("ETHotfix.Local_SkillInfo", Unequipped));
            Local_PlayInfo info = Get<LocalPlayerComponent>().Get();
            LocalXXComponent xx = Get<LocalXXComponent>();
            // At level 70000003 the next breakthrough is TuPo 1, whose materials are 17000001 and
            // 17000002.
            Assert.Equal(new[] { 17000001, 17000002 }, DropTable());
            host.Tap("UIMenu(Clone)/Bottom/ShopBtn");

            // Breakthrough TuPo 1 (60 % a try), then one plain level: the next breakthrough is TuPo 2.
            for (int i = 0; i < 30 && info.Lv == 70000003; i++)
            {
                // Each try gets fresh materials, so a failure at 60 % only repeats, up to 30
                // times.
                xx.Add(17000001, 3);
                xx.Add(17000002, 2);
                host.Tap("UIXianX(Clone)/tpBtn");
            }
            // One plain advance reaches 70000005, the next breakthrough becomes TuPo 2, and the
            // table moves to 17000002 and 17000003.
            host.Tap("UIXianX(Clone)/jsBtn");
            Assert.Equal(70000005, info.Lv);
            Assert.Equal(new[] { 17000002, 17000003 }, DropTable());
            host.NoErrors();
        }

        /// <summary>Runs frames up to the next hit: its damage and gold.</summary>
        private static (long Damage, long Gold) NextHit(GameHost host, LocalPlayerComponent player)
        {
            // Steps at most 30 frames until HP changes. If no hit lands in time, both differences
            // come back as 0.
            long hp = player.Get().CurBossHP, gold = player.Get().GoldCount;
            for (int f = 0; f < 30 && player.Get().CurBossHP == hp; f++)
            {
                host.Frames(1);
            }
            return (hp - player.Get().CurBossHP, player.Get().GoldCount - gold);
        }

        private static RoleEqCfg Gear(int id)
        {
            // Looks up the gear's config row by its id.
            return (RoleEqCfg)Get<ConfigComponent>().Get(typeof(RoleEqCfg), id);
        }

        private static int[] DropTable()
        {
            // hcData is a non-public instance field, so it is read by reflection, and the ids of
            // its entries are the materials that casts can drop.
            FieldInfo table = typeof(SkillEntityComponent).GetField("hcData", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((HeChengCfg[])table.GetValue(Get<SkillEntityComponent>())).Select(c => c.Id).ToArray();
        }
    }
}
