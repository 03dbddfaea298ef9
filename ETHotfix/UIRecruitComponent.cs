/*
 * Runs the recruit screen, which draws a random skill by weight and plays a moving highlight
 * before granting it. Awake binds the screen's children and loads the HeroItem prefab from its
 * bundle. Init then instantiates one UISkillItem per SkillCfg and fills a lookup from weight slots
 * to items. A recruit click checks for remaining draws, picks an item, and runs the highlight
 * animation behind a mask; only then are the draw consumed and the skill added. Update switches
 * the ads button text between a countdown and a watch-ad prompt, and an ads click either grants
 * draws directly or shows an ad.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIRecruitComponentAwakeSystem : AwakeSystem<UIRecruitComponent>
    {
        public override void Awake(UIRecruitComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Hooks the engine's update pass to UIRecruitComponent.Update, which keeps the ads countdown
    /// text current.
    /// </summary>
    [ObjectSystem]
    public class UIRecruitComponentUpdateSystem : UpdateSystem<UIRecruitComponent>
    {
        public override void Update(UIRecruitComponent self)
        {
            self.Update();
        }
    }

    public class UIRecruitComponent : Component
    {
        private IConfig[] configs;
        private Transform grid;
        private Transform selImg;
        private Button recruitBtn;
        private Button closeBtn;
        private Button adsBtn;
        private Text countTex;
        private Text adsTex;
        private GameObject heroItem;
        private GameObject mask;

        /// <summary>
        /// Keyed by consecutive slot numbers from 0. Each SkillCfg contributes Weight slots that
        /// all point at its item, so weights.Count equals the total weight.
        /// </summary>
        private Dictionary<int, UISkillItem> weights;

        private UISkillItem selHero;

        private List<UISkillItem> heroList;

        private BinaryComponent binaryComponent;

        private LocalRecruitComponent recruitComponent;

        public void Awake()
        {
            this.binaryComponent = Game.Scene.GetComponent<BinaryComponent>();
            this.recruitComponent = Game.Scene.GetComponent<LocalRecruitComponent>();
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            grid = rc.Get<GameObject>("Grid").gameObject.transform;
            recruitBtn = rc.Get<GameObject>("OneBtn").GetComponent<Button>();
            selImg = rc.Get<GameObject>("SelImg").gameObject.transform;
            countTex = rc.Get<GameObject>("CountTex").GetComponent<Text>();
            closeBtn = rc.Get<GameObject>("Close").GetComponent<Button>();
            adsBtn = rc.Get<GameObject>("AdsBtn").GetComponent<Button>();
            mask = rc.Get<GameObject>("Mask").gameObject;
            adsTex = rc.Get<GameObject>("adsTex").GetComponent<Text>();
            heroList = new List<UISkillItem>();
            weights = new Dictionary<int, UISkillItem>();
            configs = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(SkillCfg));
            ETModel.ResourcesComponent resourcesComponent = ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>();
            // The bundle must be loaded before GetAsset reads the prefab from it;
            // UninstallUIRecruit unloads it again.
            resourcesComponent.LoadBundle("HeroItem.unity3d");
            heroItem = (GameObject)resourcesComponent.GetAsset("HeroItem.unity3d", "HeroItem");
            selImg.gameObject.SetActive(false);

            ActionHelper.Add(recruitBtn.onClick, () => { RecruitClick().Coroutine(); });
            ActionHelper.Add(closeBtn.onClick, () => { Game.EventSystem.Run("UninstallUIRecruit"); });
            ActionHelper.Add(adsBtn.onClick, () => { AdsClick().Coroutine(); });
            Init();
            UpdateCount();
        }

        /// <summary>
        /// Worked example: weights 2 and 3 give slots 0-1 to the first item and 2-4 to the second.
        /// A Weight of 0 or less still puts the item in the grid but gives it no slot, so it can
        /// never be drawn.
        /// </summary>
        private void Init()
        {
            mask.SetActive(false);
            int start = 0;
            int length = configs.Length;
            for (int i = 0; i < length; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(heroItem, grid);
                SkillCfg cfg = configs[i] as SkillCfg;
                UISkillItem uiSkillItem = new UISkillItem(go, cfg);
                heroList.Add(uiSkillItem);
                for (int j = 0; j < cfg.Weight; j++)
                {
                    weights.Add(start, uiSkillItem);
                    start++;
                }
            }
        }

        public void Update()
        {
            if (!recruitComponent.Ads())
            {
                adsTex.text = this.binaryComponent.GetCountDown(recruitComponent.Get().NextTime);
                return;
            }
            adsTex.text = "观看广告";
        }

        public void UpdateCount()
        {
            countTex.text = string.Format("可抽取次数 * <color=red>{0}</color>", Game.Scene.GetComponent<LocalRecruitComponent>().GetCount());
        }

        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so each slot from 0 to Count-1 is
        /// equally likely. An item's chance is its Weight over the total: with weights 2 and 3 the
        /// second item wins 3 times in 5.
        /// </summary>
        private UISkillItem GetRandomItem()
        {
            int num = Random.Range(0, weights.Count);
            return weights[num];
        }

        private async ETVoid RecruitClick()
        {
            // This only checks that a draw remains; the draw is consumed at the end of StartAni.
            if (!Game.Scene.GetComponent<LocalRecruitComponent>().Check())
            {
                Game.EventSystem.Run("ShowDig", "无抽取次数");
                return;
            }
            selImg.gameObject.SetActive(true);
            selHero = GetRandomItem();
            await StartAni();
        }


        /// <summary>
        /// Moves selImg item by item around heroList, wrapping with i % heroCount, waiting 30 ms on
        /// the first step and one more ms on each later step. The chosen item is passed twice (j
        /// goes 0, 1, 2) and the highlight stops on the third visit. With 4 items and the target at
        /// index 1, it stops at step 9.
        /// </summary>
        private async ETTask StartAni()
        {
            int time = 30;
            int heroCount = heroList.Count;
            int id = selHero.cfg.Id;
            int i = 0;
            int j = 0;
            this.mask.SetActive(true);
            while (true)
            {
                UISkillItem skillItem = heroList[i % heroCount];
                if (id == skillItem.cfg.Id)
                {
                    if (j > 1)
                    {
                        skillItem.SetChild(selImg);
                        break;
                    }
                    j++;
                }
                skillItem.SetChild(selImg);
                await ETModel.TimerComponent.Instance.WaitAsync(time);
                time++;
                i++;
            }

            // Draw consumption and the skill grant happen only after the animation and a
            // one-second pause; the mask, raised before the loop, is lowered last.
            await ETModel.TimerComponent.Instance.WaitAsync(1000);
            selImg.gameObject.SetActive(false);
            Game.Scene.GetComponent<LocalRecruitComponent>().Recruit();
            Game.Scene.GetComponent<LocalSkillComponent>().Add(id, false);
            this.mask.SetActive(false);
        }

        /// <summary>
        /// Does nothing while the ad cooldown runs. If the VIP check passes, 20 draws are added
        /// with no ad; otherwise an ad of type ZhaoMu is shown, and this method handles no reward
        /// from it.
        /// </summary>
        private async ETVoid AdsClick()
        {
            if (!Game.Scene.GetComponent<LocalRecruitComponent>().Ads()) return;
            if(Game.Scene.GetComponent<VipAdsComponent>().Check())
            {
                Game.Scene.GetComponent<LocalRecruitComponent>().Add(20);
                return;
            }
            Game.Scene.GetComponent<JLAdsComponent>().ShowAds(AdsType.ZhaoMu);
        }
    }

    [Event("LoadUIRecruit")]
    public class LoadUIRecruit : AEvent
    {
        public override void Run()
        {
            UI _ui = UIFactory<UIRecruitComponent>.Create("UIRecruit");
            Game.Scene.GetComponent<UIComponent>().Add(_ui);
        }
    }

    [Event("UninstallUIRecruit")]
    public class UninstallUIRecruit : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIRecruit");

            ETModel.ResourcesComponent _resourcesComponent = ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>();
            _resourcesComponent.UnloadBundle(AssetBundleHelper.StringToAB("UIRecruit"));
            // Awake loads the hero item bundle on every open.
            _resourcesComponent.UnloadBundle("HeroItem.unity3d");
        }
    }

    [Event("UpdateRecruitCount")]
    public class UpdateRecruitCount : AEvent
    {
        public override void Run()
        {
            // The recruit screen may not be open, so the lookup is checked before the count text
            // is updated.
            if (Game.Scene.GetComponent<UIComponent>().Get("UIRecruit") != null)
            {
                UIRecruitComponent recruitComponent = Game.Scene.GetComponent<UIComponent>().Get("UIRecruit").GetComponent<UIRecruitComponent>();
                recruitComponent.UpdateCount();
            }
        }
    }
}
