using ETModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Detail panel for one skill. local is non-null only while the panel is shown, and Update uses
    /// that as its shown flag.
    /// </summary>
    public class SkillSelView
    {
        private GameObject gameObject;
        private Button wearBtn;
        private Button takeOffBtn;
        private Button closeBtn;
        private Text nameTex;
        private Text attTex;
        private Text cdTex;
        private Text quaTex;
        private Text jnTex;
        private Text timeTex;
        private Image skillImg;
        private Local_Skill local;
        private BinaryComponent component;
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

            closeBtn.onClick.Add(() =>
            {
                Hide();
            });
            wearBtn.onClick.Add(WearClick);
            takeOffBtn.onClick.Add(TakeOffClick);
        }

        public void Show(int skillId)
        {
            gameObject.SetActive(true);
            local = Game.Scene.GetComponent<LocalSkillComponent>().GetOne(skillId);
            // Exactly one of wear and take-off is visible, chosen by whether the skill is
            // equipped.
            wearBtn.gameObject.SetActive(!local.IsWar);
            takeOffBtn.gameObject.SetActive(local.IsWar);
            SkillCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skillId) as SkillCfg;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);
            nameTex.text = cfg.Name;
            attTex.text = cfg.Attack + " * " + Game.Scene.GetComponent<LocalPlayerComponent>().GetJINengg();
            int jnsx = Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD);
            // The CD stat is a percent reduction. CDTime 10 with a reduction of 20 gives 10 * 80 /
            // 100f = 8, shown as "8s".
            jnTex.text = cfg.CDTime * (100 - jnsx) / 100f + "s";
            cdTex.text = jnsx + "%";
            quaTex.text = Game.Scene.GetComponent<BinaryComponent>().GetSkillQua(cfg.Quality);
        }

        public void Update()
        {
            if (local == null) return;
            timeTex.text = component.GetCounDown(local.DueDate);
        }

        public void Hide()
        {
            local = null;
            gameObject.SetActive(false);
        }

        private void WearClick()
        {
            // Ten equipped skills fill the panel. This limit, the ten SkillItems and the check in
            // UpdateTop must agree.
            if (Game.Scene.GetComponent<LocalSkillComponent>().GetWar().Count > 9)
            {
                Game.EventSystem.Run("ShowDig", "当前技能已满！");
                return;
            }
            // War has to run before Hide, because Hide clears local.
            Game.Scene.GetComponent<LocalSkillComponent>().War(local.SkillID, true);
            Hide();
        }

        private void TakeOffClick()
        {
            Game.Scene.GetComponent<LocalSkillComponent>().War(local.SkillID, false);
            Hide();
        }
    }

    [ObjectSystem]
    public class UISkillComponentAwakeSystem : AwakeSystem<UISkillComponent>
    {
        public override void Awake(UISkillComponent self)
        {
            self.Awake();
        }
    }


    [ObjectSystem]
    public class UISkillComponentUpdateSystem : UpdateSystem<UISkillComponent>
    {
        public override void Update(UISkillComponent self)
        {
            self.Update();
        }
    }

    /// <summary>
    /// Skill screen with ten equipped slots on top, kept in step with LocalSkillComponent, and a
    /// scrolling list of unequipped skills below.
    /// </summary>
    public class UISkillComponent : Component
    {
        private UICircularScrollView view;
        private SkillSelView selView;
        public GameObject temp;
        private Dictionary<int, Local_Skill> warDic = new Dictionary<int, Local_Skill>();
        private Dictionary<int, Local_Skill> warNoDic = new Dictionary<int, Local_Skill>();
        //已装备技能
        private SkillItem[] skillItems = new SkillItem[10];
        //当前可用技能
        private Dictionary<int, SkillItem> curWars = new Dictionary<int, SkillItem>();

        public void Awake() 
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

            Button zmBtn = rc.Get<GameObject>("ZMBtn").GetComponent<Button>();
            zmBtn.onClick.Add(()=> 
            {
                Game.EventSystem.Run("LoadUIRecruit");
            });

            Transform cell2 = rc.Get<GameObject>("Cells").gameObject.transform;
            Transform cell1 = rc.Get<GameObject>("Cells2").gameObject.transform;

            view = rc.Get<GameObject>("ScrollView").GetComponent<UICircularScrollView>();
            view.Init(NoWarCallBack);
            temp = rc.Get<GameObject>("View").gameObject;
            selView = new SkillSelView(temp);
            selView.Hide();

            // Items 0 to 4 come from Cells2 and items 5 to 9 from Cells. GetItem hands out free
            // items in that order, so Cells2 fills first.
            for (int i = 0; i < 5; i++)
            {
                skillItems[i] = new SkillItem(cell1.GetChild(i).gameObject);
            }
            for (int i = 0; i < 5; i++)
            {
                skillItems[i + 5] = new SkillItem(cell2.GetChild(i).gameObject);
            }

            // Both dictionaries start empty, so this first call draws whichever side already has
            // skills.
            this.UpdateSkill();
        }

        public void Update() 
        {
            for (int i=0;i< skillItems.Length;i++)
            {
                skillItems[i].Update();
            }
            selView.Update();
        }

        public void UpdateSkill() 
        {
            // Sizes are taken before the dictionaries are replaced so the old and new counts can
            // be compared. Each side is redrawn only when its count changed.
            int a1 = warDic.Count;
            int a2 = warNoDic.Count;
            warDic = Game.Scene.GetComponent<LocalSkillComponent>().GetWar();
            warNoDic = Game.Scene.GetComponent<LocalSkillComponent>().GetNoWar();
            if (a1!= warDic.Count)
            {
                UpdateTop();
            }
            if (a2 != warNoDic.Count)
            {
                UpdateBon();
            }
        }

        private void UpdateTop() 
        {
            if (warDic.Count > 10)
            {
                Debug.LogError("shu ju cuo wu");
                return;
            }
            // curWars is keyed by SkillID, so warDic's keys must be SkillIDs for these ContainsKey
            // checks to match.
            if (curWars.Count> warDic.Count)
            {
                foreach(var s in curWars)
                {
                    if (!warDic.ContainsKey(s.Key))
                    {
                        // Only one item is freed per call. Leaving the loop right after Remove
                        // avoids changing curWars while it is being enumerated, which would throw.
                        s.Value.Level();
                        curWars.Remove(s.Key);
                        break;
                    }
                }
            }
            else
            {
                // The count check at the top keeps GetItem from running out of its ten items here.
                foreach(var s in warDic)
                {
                    if (!curWars.ContainsKey(s.Key))
                    {
                        SkillItem item = GetItem();
                        item.Init(s.Value.SkillID, WarClick);
                        curWars.Add(s.Value.SkillID,item);
                    }
                }
            }

        }

        private void WarClick(int skillId)
        {
            selView.Show(skillId);
            Game.EventSystem.Run("PlayShowEffet", skillId);
        }

        private void UpdateBon() 
        {
            view.ShowList(warNoDic.Count);
            view.UpdateList();
        
        }

        private SkillItem GetItem() 
        {
            for(int i = 0; i < 10; i++)
            {
                if (skillItems[i].Get())
                {
                    return skillItems[i];
                }
            }
            return null;
        }

        private void NoWarCallBack(GameObject cell, int idx)
        {
            Image skillImg = cell.transform.Find("SkillImg").GetComponent<Image>();

            SkillCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), GetByIdx(idx).SkillID) as SkillCfg;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);

            Text text = cell.transform.Find("Text").GetComponent<Text>();
            text.text = Game.Scene.GetComponent<BinaryComponent>().GetSkillQua(cfg.Quality);

            Button btn = cell.transform.Find("Kuan").GetComponent<Button>();
            // The callback can run again for the same cell, so old listeners are cleared first.
            // Otherwise one click would open several skills.
            btn.onClick.RemoveAllListeners();

            btn.onClick.Add(()=> 
            {
                WarClick(cfg.Id);
            });
        }

        private Local_Skill GetByIdx(int idx) 
        {
            // idx is treated as 1-based. idx 1 returns the first entry in warNoDic's enumeration
            // order, and anything outside 1..Count returns null.
            int a = 1;
            foreach(var s in warNoDic)
            {
                if (a == idx) return s.Value;
                a += 1;
            }

            return null;

        }
    }

    /// <summary>
    /// One equipped slot. It is free while cfg is null, which Get reports; Init fills it and Level
    /// frees it.
    /// </summary>
    public class SkillItem
    {
        private GameObject gameObject;
        private Image skillImg;
        private Slider slider;

        private SkillCfg cfg;
        private Action<int> clickCallback;

        private float CD;
        private float time;

        public SkillItem(GameObject gameObject)
        {
            this.gameObject = gameObject;
            skillImg = gameObject.transform.Find("SkillImg").GetComponent<Image>();
            slider = gameObject.transform.Find("Slider").GetComponent<Slider>();

            Button btn = gameObject.GetComponent<Button>();
            btn.onClick.Add(()=> 
            {
                if (clickCallback != null) clickCallback(cfg.Id);
            });

            slider.gameObject.SetActive(false);
            skillImg.gameObject.SetActive(false);
        }

        public void Init(int skilID,Action<int> clickCallback) 
        {
            this.clickCallback = clickCallback;
            cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skilID) as SkillCfg;
            // Restarting at zero makes a newly equipped skill wait a full cooldown before its
            // first effect.
            time = 0; 
            CD = cfg.CDTime * (100 - Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD)) / 100f;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);
            slider.value = 0;
            slider.gameObject.SetActive(true);
            skillImg.gameObject.SetActive(true);

        }

        public void Level() 
        {
            cfg = null;
            clickCallback = null;
            slider.gameObject.SetActive(false);
            skillImg.gameObject.SetActive(false);
        }

        public void Update() 
        {
            if (cfg == null) return;
            time += Time.deltaTime;
            // The fill runs 0..1 over the cooldown, so with CD 8, two seconds in shows 0.25.
            slider.value = time / CD;
            if (time >= CD)
            {
                // The CD stat is read again each cycle, so a changed reduction applies from the
                // next cooldown.
                CD = cfg.CDTime * (100 - Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD)) / 100f;
                time = 0;
                Game.EventSystem.Run("PlayEffet", cfg.Id);
            }
        }

        public bool Get() 
        {
            return cfg == null;
        }
    }

    [Event("LoadUISkill")]
    public class LoadUISkill : AEvent
    {
        /// <summary>
        /// The first load creates the UI and leaves it hidden; later loads show it.
        /// </summary>
        public override void Run()
        {
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UISkill");
            if (ui == null)
            {
                ui = UIFactory<UISkillComponent>.Create("UISkill");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
                ui.Hide();
            }
            else
            {
                ui.Show();
            }
        }
    }


    [Event("UninstallUISkill")]
    public class UninstallUISkill : AEvent
    {
        public override void Run()
        {
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UISkill");
            // This only hides, so the slot state is kept. It expects LoadUISkill to have created
            // the UI.
            ui.Hide();
        }
    }

    [Event("UpdateSkill")]
    public class UpdateSkill : AEvent
    {
        public override void Run()
        {
            // Skipped when the skill UI hasn't been created yet; its Awake reads the current lists
            // anyway.
            if (Game.Scene.GetComponent<UIComponent>().Get("UISkill") !=null)
            {
                var skill = Game.Scene.GetComponent<UIComponent>().Get("UISkill").GetComponent<UISkillComponent>();
                skill.UpdateSkill();
            }

        }
    }
}
