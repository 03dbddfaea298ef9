/*
 * Runs the skills page: equipped skills sit in ten fixed slots that each run a looping cooldown,
 * and unequipped skills fill a circular scroll list. UpdateSkill reloads both lists from
 * LocalSkillComponent, reconciles the slots by skill id and resizes the list, whose cells are
 * drawn by NoWarCallBack. Clicking a slot or a cell opens the one shared SkillSelView. The events
 * create, hide or refresh the page, and the ET systems route Awake and per-frame Update into the
 * component.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;

namespace ETHotfix
{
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
    /// warDic and warNoDic hold the lists last read in UpdateSkill; curWars maps each skill id
    /// added by UpdateTop to the slot that displays it.
    /// </summary>
    public class UISkillComponent : Component
    {
        Dictionary<int, Local_Skill> warDic= new Dictionary<int, Local_Skill>();
        Dictionary<int, Local_Skill> warNoDic = new Dictionary<int, Local_Skill>();
        //已装备技能
        SkillItem[] skillItems = new SkillItem[10];
        //当前可用技能
        Dictionary<int,SkillItem> curWars = new Dictionary<int, SkillItem>();
        ETModel.UICircularScrollView view;
        SkillSelView selView;
        public GameObject selViewObject;
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Button ZMBtn = rc.Get<GameObject>("ZMBtn").GetComponent<Button>();
            ZMBtn.onClick.Add(() =>
            {
                Game.EventSystem.Run("LoadUIRecruit");
            });

            Transform topGrid = rc.Get<GameObject>("Cells").gameObject.transform;
            Transform noneGrid = rc.Get<GameObject>("Cells2").gameObject.transform;
             view = rc.Get<GameObject>("ScrollView").GetComponent<UICircularScrollView>();
            view.Init(NoWarCallBack);
            selViewObject = rc.Get<GameObject>("View").gameObject;
            selView = new SkillSelView(selViewObject);
            // Hidden at once so the page opens with no selection and selView.Update stays idle.
            selView.Hide();

            // Slots 0 to 4 come from Cells2 and 5 to 9 from Cells, and GetItem hands out the
            // lowest empty index, so Cells2 fills before Cells. Both grids need at least five
            // children or GetChild throws.
            for (int i = 0; i < 5; i++)
            {
                skillItems[i] = new SkillItem(noneGrid.GetChild(i).gameObject);

            }

            for (int i = 0; i < 5; i++)
            {
                skillItems[i+5] = new SkillItem(topGrid.GetChild(i).gameObject);
            }
            UpdateSkill();
        }

        public void Update()
        {
            // Every one of the ten slots ticks each frame; empty ones return at once.
            for (int i = 0; i < skillItems.Length; i++)
            {
                skillItems[i].Update();
            }
            selView.Update();
        }


        public void UpdateSkill()
        {
            // Both views redraw on every call, so swapping one skill for another at the same count
            // redraws too.
            warDic = Game.Scene.GetComponent<LocalSkillComponent>().GetWar();
            warNoDic = Game.Scene.GetComponent<LocalSkillComponent>().GetNoWar();

            UpdateTop();
            UpdateBottom();
        }

        void UpdateTop()
        {
            
            // With more than ten equipped the whole refresh is skipped, leaving the slots as they
            // were.
            if (warDic.Count > 10)
            {
                Debug.LogError("shu ju cuo wu");
                return;
            }
            // Every slot whose skill is no longer equipped is freed first; the loop walks a copy
            // because it removes from curWars. Then every missing skill gets a slot. curWars is keyed
            // by SkillID, so warDic's keys must be SkillIDs for these ContainsKey checks to match.
            foreach (KeyValuePair<int, SkillItem> skillItem in new List<KeyValuePair<int, SkillItem>>(curWars))
            {
                if (!warDic.ContainsKey(skillItem.Key))
                {
                    skillItem.Value.Clear();
                    curWars.Remove(skillItem.Key);
                }
            }
            foreach (KeyValuePair<int, Local_Skill> skillItem in warDic)
            {
                if (!curWars.ContainsKey(skillItem.Key))
                {
                    // GetItem returns null once all ten slots are taken. Stale slots are freed
                    // above and the ten-limit check keeps this from being reached.
                    SkillItem item = GetItem();
                    item.Init(skillItem.Value.SkillID,WarClick);
                    curWars.Add(skillItem.Value.SkillID,item);
                }
            }
        }

        /// <summary>
        /// Shared by the slots and the list cells: it opens the detail popup for the id and raises
        /// PlayShowEffet with it.
        /// </summary>
        void WarClick(int skillId)
        {
            selView.Show(skillId);
            Game.EventSystem.Run<int>("PlayShowEffet", skillId);
        }
        void UpdateBottom()
        {
            // The list is given the number of unequipped skills; cells are filled through the
            // NoWarCallBack passed to Init in Awake.
            view.ShowList(warNoDic.Count);
            view.UpdateList();
        }

        /// <summary>
        /// Scans slots in index order and returns the first empty one, or null when all ten hold a
        /// skill.
        /// </summary>
        SkillItem GetItem()
        {
            for (int i = 0; i < 10; i++)
            {
                if (skillItems[i].IsEmpty())
                {
                    return skillItems[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the skill up by position, draws its icon and quality label, then rebinds the
        /// cell's Kuan button.
        /// </summary>
        void NoWarCallBack(GameObject cell, int idx)
        {
            Image skillImg = cell.transform.Find("SkillImg").GetComponent<Image>();

            SkillCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), GetByIdx(idx).SkillID) as SkillCfg;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill,cfg.SkillImg);
            Text qua = cell.transform.Find("Text").GetComponent<Text>();
            qua.text = Game.Scene.GetComponent<BinaryComponent>().GetSkillQua(cfg.Quality);
 
            Button btn = cell.transform.Find("Kuan").GetComponent<Button>();
            // Old listeners are removed first so a cell given a different skill opens only that
            // skill, not every skill it showed before.
            btn .onClick.RemoveAllListeners();
            btn.onClick.Add(() =>
            {
                WarClick(cfg.Id);
            });
        }

        /// <summary>
        /// idx is taken as 1-based over warNoDic's enumeration order: idx 1 gives the first entry,
        /// idx 3 the third, and 0 or anything above Count gives null.
        /// </summary>
        Local_Skill GetByIdx(int idx)
        {
            int s = 1;
            foreach (KeyValuePair<int, Local_Skill> skill in warNoDic)
            {
                if (s == idx)
                {
                   return skill.Value;
                }
                s++;
            }
            return null;
        }

    }

    /// <summary>
    /// One equipped-skill slot, empty while cfg is null, which IsEmpty() reports. The cooldown loops:
    /// the slider fills over CD seconds, then PlayEffet fires and the timer restarts.
    /// </summary>
    public class SkillItem
    {
        GameObject gameObject;
        Image skillImg;
        Slider slider;
        SkillCfg cfg;
        System.Action<int> clickCallback;
        float CD;
        float time;
        /// <summary>
        /// Starts empty, with icon and slider hidden until Init.
        /// </summary>
        public SkillItem(GameObject  gameObject)
        {
            this.gameObject = gameObject;
            skillImg = gameObject.transform.Find("SkillImg").GetComponent<Image>();
            slider = gameObject.transform.Find("Slider").GetComponent<Slider>();
            Button btn = gameObject.GetComponent<Button>();
            // With the null-conditional call, cfg.Id is evaluated only when a callback is set, so
            // clicking an empty slot does nothing.
            btn.onClick.Add(() => { clickCallback?.Invoke(cfg.Id); });
            slider.gameObject.SetActive(false);
            skillImg.gameObject.SetActive(false);
        }

        public void Init(int skillID, System.Action<int> clickCallback)
        {
            this.clickCallback = clickCallback;
            cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skillID) as SkillCfg;
            time = 0;
            // The bag's CD attribute cuts the base time by that percentage, e.g. CDTime 10 with CD
            // 25 gives 10*75/100 = 7.5 seconds.
            CD = cfg.CDTime * (100 - Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD)) / 100;
            skillImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);
            slider.value = 0;
            slider.gameObject.SetActive(true);
            skillImg.gameObject.SetActive(true);
        }

        public void Clear()
        {
            // Clearing cfg is what marks the slot empty for GetItem and stops its Update.
            cfg = null;
            clickCallback = null;
            slider.gameObject.SetActive(false);
            skillImg.gameObject.SetActive(false);
        }

        public void Update()
        {
            if (cfg == null) return;
            time += Time.deltaTime;
            // The slider runs from 0 toward 1 over CD seconds.
            slider.value =  time / CD;
            if (time >= CD)
            {
                // CD is recomputed each cycle, so a change to the CD attribute applies from the
                // next cycle; time restarts at 0, dropping any overshoot past CD.
                CD = cfg.CDTime * (100 - Game.Scene.GetComponent<LocalUIBagComponent>().Get(AttType.CD)) / 100;
                time = 0;
                Game.EventSystem.Run<int>("PlayEffet", cfg.Id);
            } 
        }

        public bool IsEmpty()
        {return cfg==null;}
    }

    [Event("LoadUISkill")]
    public class LoadUISkill : AEvent
    {
        public override void Run()
        {
            // The first call builds the page, registers it and leaves it hidden; only later calls
            // show it.
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UISkill");
            if (ui == null)
            {
                ui = UIFactory<UISkillComponent>.Create("UISkill");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
                ui.Hide();
                return;
            }
            ui.Show();
        }
    }


    [Event("UninstallUISkill")]
    public class UninstallUISkill : AEvent
    {
        public override void Run()
        {
            // Only hides the page, so slot and timer state persist until it is shown again. It
            // expects LoadUISkill to have created the UI.
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UISkill");
            ui.Hide();
        }
    }

    [Event("UpdateSkill")]
    public class UpdateSkill : AEvent
    {
        public override void Run()
        {
            // Does nothing until the page has been created; its Awake reads the current lists
            // anyway.
            if (Game.Scene.GetComponent<UIComponent>().Get("UISkill") != null)
            {
                UISkillComponent ui = Game.Scene.GetComponent<UIComponent>().Get("UISkill").GetComponent<UISkillComponent>();
                ui.UpdateSkill();
            }
        }
    }
}
