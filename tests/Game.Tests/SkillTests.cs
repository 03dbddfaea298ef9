/*
 * Tests the skill screen: ten slots show the worn skills, a scroll list shows the others by
 * quality, and tapping either opens a detail view with wear and take-off buttons. Start writes a
 * skill save in which every skill has the same expiry, then opens the tab. Each worn skill also
 * places one effect object under UIBoss SkillPos, and wearing is refused once ten skills are worn.
 */
namespace Tests
{
    /// <summary>The skill screen (UISkill) and its detail view (SkillSelView).</summary>
    public class SkillTests
    {
        private const string Ui = "UISkill(Clone)/";
        private const string View = "UISkill(Clone)/View/panel/";

        [Fact]
        public void ScreenShowsEquippedInSlotsOthersInTheListAndDetailsOnTap()
        {
            using GameHost host = Start(new[] { 90000035, 90000036 }, new[] { 90000037, 90000038 });

            // Two worn skills take the first two slots.
            Assert.Equal(new[] { true, true, false, false, false, false, false, false, false, false }, SlotsInUse(host));
            Assert.Equal(new[] { "S", "SS" }, ListQualities(host));
            Assert.False(host.Find(Ui + "View").activeSelf);

            host.Tap(Ui + "Cells2/Slot2");
            host.Frames(1);
            // Slot 2 holds the second worn skill, 90000036.
            Assert.Equal(("火球术", "6000 * 1", "4s", "0%", "A"),
                (host.Text(View + "data/NameTex"), host.Text(View + "data/AttTex"), host.Text(View + "data/JNTex"),
                 host.Text(View + "data/CDTex"), host.Text(View + "data/QuaTex")));
            // The expiry is 3725 s away, which is 01:02:05; only the prefix is checked so that
            // elapsed seconds do not matter.
            Assert.StartsWith("01:02:0", host.Text(View + "data/TimeTex"));
            Assert.True(host.Find(View + "Btns/TakeOffBtn").activeSelf);
            Assert.False(host.Find(View + "Btns/WearBtn").activeSelf);
            // The tap also plays the skill's effect once over the view.
            Assert.NotNull(host.Find(Ui + "View/Skill_Fire(Clone)"));
            // The preview effect is removed after about one second.
            host.Seconds(1.1);
            Assert.Null(host.Find(Ui + "View/Skill_Fire(Clone)"));

            host.Tap(View + "Close");
            Assert.False(host.Find(Ui + "View").activeSelf);
            host.Tap(Ui + "ScrollView/Content/2/Kuan");
            Assert.Equal(("雷霆引", "SS"), (host.Text(View + "data/NameTex"), host.Text(View + "data/QuaTex")));
            Assert.True(host.Find(View + "Btns/WearBtn").activeSelf);
            host.NoErrors();
        }

        [Fact]
        public void WearAddsTheEffectUpToTenAndTakeOffRemovesIt()
        {
            // Nine worn skills, so one more reaches the limit of ten.
            int[] worn = { 90000035, 90000036, 90000037, 90000038, 90000039, 90000040, 90000041, 90000042, 90000043 };
            using GameHost host = Start(worn, new[] { 90000044, 90000045 });
            Transform effects = host.Find("UIBoss(Clone)/SkillPos").transform;
            // Each worn skill has one effect under SkillPos.
            Assert.Equal(9, effects.childCount);

            host.Tap(Ui + "ScrollView/Content/1/Kuan");
            host.Tap(View + "Btns/WearBtn");
            host.Frames(2);
            Assert.False(host.Find(Ui + "View").activeSelf);
            Assert.Equal(10, effects.childCount);
            Assert.Equal(2, Count(effects, "Skill_Thunder(Clone)"));
            Assert.All(SlotsInUse(host), Assert.True);
            Assert.Equal(new[] { "SSS" }, ListQualities(host));

            // Ten worn: the eleventh is refused and nothing changes.
            host.Tap(Ui + "ScrollView/Content/1/Kuan");
            host.Tap(View + "Btns/WearBtn");
            // Waits 0.6 s for the refusal notice to appear in one of the five UIShow items.
            host.Seconds(0.6);
            Assert.Contains(Enumerable.Range(1, 5), i => host.Find("UIShow(Clone)/item" + i).activeSelf
                && host.Text($"UIShow(Clone)/item{i}/showText") == "当前技能已满！");
            Assert.Equal(10, effects.childCount);
            Assert.False(Game.Scene.GetComponent<LocalSkillComponent>().GetOne(90000045).IsWar);

            host.Tap(View + "Close");
            // Slot 1 holds 90000035; taking it off frees that slot and puts the skill back in the
            // list.
            host.Tap(Ui + "Cells2/Slot1");
            host.Tap(View + "Btns/TakeOffBtn");
            host.Frames(2);
            Assert.Equal(9, effects.childCount);
            Assert.Equal(2, Count(effects, "Skill_Sword(Clone)"));
            Assert.False(SlotsInUse(host)[0]);
            Assert.Equal(new[] { "A", "SSS" }, ListQualities(host));

            // The freed slot takes the next skill worn.
            host.Tap(Ui + "ScrollView/Content/2/Kuan");
            host.Tap(View + "Btns/WearBtn");
            host.Frames(2);
            Assert.All(SlotsInUse(host), Assert.True);
            // The save keeps each skill as id-worn-expiry, so the new state can be read back from
            // prefs.
            Assert.Contains("90000045-True", host.ReadPrefs()["ETHotfix.Local_SkillInfo"]);
            Assert.Contains("90000035-False", host.ReadPrefs()["ETHotfix.Local_SkillInfo"]);
            host.NoErrors();
        }

        [Fact]
        public void SwapWithinOneFrameRedrawsAndTenStillFit()
        {
            using GameHost host = Start(new[] { 90000035, 90000036, 90000037 }, Enumerable.Range(90000038, 8).ToArray());

            // One taken off and another worn before the next frame: both counts stay the same.
            host.Tap(Ui + "Cells2/Slot1");
            host.Tap(View + "Btns/TakeOffBtn");
            host.Tap(Ui + "ScrollView/Content/1/Kuan");
            host.Tap(View + "Btns/WearBtn");
            host.Frames(2);
            Assert.Equal("skill_leiting", host.Find(Ui + "Cells2/Slot1/SkillImg").GetComponent<Image>().sprite.name);
            Assert.Equal("A", ListQualities(host)[0]);

            // The seven others worn fill all ten slots.
            for (int i = 0; i < 7; i++)
            {
                host.Tap(Ui + "ScrollView/Content/2/Kuan");
                host.Tap(View + "Btns/WearBtn");
                host.Frames(2);
            }
            Assert.All(SlotsInUse(host), Assert.True);
            Assert.Equal(new[] { "A" }, ListQualities(host));
            host.NoErrors();
        }

        /// <summary>Starts on a save holding these skills, each with 1 h 2 min 5 s left, and opens the tab.</summary>
        private static GameHost Start(int[] worn, int[] others)
        {
            // 3725 s is 1 h 2 min 5 s from now.
            long due = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3725;
            GameHost host = new GameHost();
            host.WritePref("ETHotfix.Local_PlayInfo", "1-0-0-11000001-11000001-100000000-70000001-True-0-61000001-0");
            // Skills are joined with ";", each as id, worn flag and expiry time joined by dashes.
            host.WritePref("ETHotfix.Local_SkillInfo", string.Join(";",
                worn.Select(id => $"{id}-True-{due}").Concat(others.Select(id => $"{id}-False-{due}"))));
            host.Frames(5);
            host.Tap("UIMenu(Clone)/Bottom/CCBtn");
            host.Frames(1);
            return host;
        }

        private static bool[] SlotsInUse(GameHost host)
        {
            // Slots 1-5 are in Cells2 and fill first, 6-10 in Cells.
            return Enumerable.Range(1, 10).Select(i => host.Find($"{Ui}{(i <= 5 ? "Cells2" : "Cells")}/Slot{i}/SkillImg").activeSelf).ToArray();
        }

        private static int Count(Transform parent, string name)
        {
            // Counts only the direct children that have this name.
            return parent.Cast<Transform>().Count(t => t.name == name);
        }

        private static List<string> ListQualities(GameHost host)
        {
            Transform content = host.Find(Ui + "ScrollView/Content").transform;
            // Each list cell's Text child shows the quality of that skill.
            return content.Cast<Transform>().Select(cell => cell.Find("Text").GetComponent<UnityEngine.UI.Text>().text).ToList();
        }
    }
}
