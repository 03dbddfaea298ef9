/*
 * Drives a skill detail popup: Show fills its texts and icon from the skill's config and the
 * player's local state, Update refreshes the countdown while a skill is shown, and the wear and
 * take-off buttons change the skill's equipped flag and close the popup. The selected Local_Skill
 * is the shared state: Show sets it and Hide clears it, so Update and both click handlers rely on
 * Show having run first.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class SkillSelView
    {
        GameObject gameObject;
        Button wearBtn;
        Button takeOffBtn;
        Button closeBtn;
        Text nameTex;
        Text attTex;
        Text cdTex;
        Text quaTex;
        Text jnTex;
        Text timeTex;
        Image skillImg;
        Local_Skill local;
        BinaryComponent component;
        /// <summary>
        /// Child paths are fixed relative to the popup root; if a child is missing, Find returns
        /// null and the GetComponent call on it throws.
        /// </summary>
        public SkillSelView(GameObject gameObject)
        {
            this.gameObject = gameObject;
            wearBtn = gameObject.transform.Find("panel/Btns/WearBtn").GetComponent<Button>();
            takeOffBtn = gameObject.transform.Find("panel/Btns/TakeOffBtn").GetComponent<Button>();
            closeBtn = gameObject.transform.Find("panel/Close").GetComponent<Button>();
            nameTex = gameObject.transform.Find("panel/data/NameTex").GetComponent<Text>();
            attTex = gameObject.transform.Find("panel/data/AttTex").GetComponent<Text>();
            cdTex = gameObject.transform.Find("panel/data/CDTex").GetComponent<Text>();
            quaTex = gameObject.transform.Find("panel/data/QuaTex").GetComponent<Text>();
            timeTex = gameObject.transform.Find("panel/data/TimeTex").GetComponent<Text>();
            jnTex = gameObject.transform.Find("panel/data/JNTex").GetComponent<Text>();
            skillImg = gameObject.transform.Find("panel/Kuan/skillImg").GetComponent<Image>();
            component = Game.Scene.GetComponent<BinaryComponent>();
            closeBtn.onClick.Add(() => { Hide(); });
            wearBtn.onClick.Add(WearClick);
            takeOffBtn.onClick.Add(TakeOffClick);
        }

        public void Show(int  skillId)
        {
            gameObject.SetActive(true);
            local = Game.Scene.GetComponent<LocalSkillComponent>().GetOne(skillId);

            // Only one of the two buttons is visible: wear while the skill is not equipped,
            // take-off while it is.
            wearBtn.gameObject.SetActive(!local.IsWar);
            takeOffBtn.gameObject.SetActive(local.IsWar);

            SkillCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (SkillCfg), skillId) as SkillCfg;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);

            nameTex.text = cfg.Name;
            attTex.text = cfg.Attack + " * " + Game.Scene.GetComponent<LocalPlayerComponent>().GetJiNeng();
            // The CD attribute is a percentage cut of the base cooldown, so with CDTime 10 and cd
            // 20 the label reads 10*80/100 = 8s, and cdTex shows "20%".
            float cd = Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD);
            jnTex.text = cfg.CDTime*(100-cd)/100 + "s";
            cdTex.text =   cd+"%";
            quaTex.text = Game.Scene.GetComponent<BinaryComponent>().GetSkillQua(cfg.Quality);
        }

        public void Update()
        {
            // Hide sets local to null, so a hidden popup stops writing the countdown text.
            if (local == null) return;
            timeTex.text = component.GetCountDown(local.DueDate);
        }

        public void Hide()
        {
            local = null;
            gameObject.SetActive(false);
        }

        void WearClick()
        {
            // At most ten skills can be equipped, so Count > 9 means all ten are in use. This
            // matches the ten SkillItem slots and the check in UpdateTop in UISkillComponent.
            if (Game.Scene.GetComponent<LocalSkillComponent>().GetWar().Count > 9)
            {
                // Shows a dialog message and leaves the popup open with the skill still selected.
                Game.EventSystem.Run<string>("ShowDig", "当前技能已满！");
                return;
            }
            Game.Scene.GetComponent<LocalSkillComponent>().War(local.SkillID, true);
            Hide();
        }
        void TakeOffClick()
        {
            Game.Scene.GetComponent<LocalSkillComponent>().War(local.SkillID, false);
            Hide();
        }
    }
}
