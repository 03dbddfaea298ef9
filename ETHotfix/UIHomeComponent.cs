/*
 * Drives the home screen. On Awake it binds named children from the ReferenceCollector and wires
 * each button to a handler, most of which just fire a named event. It then builds one AdsItem per
 * child of Content, paired with the AdsCfg at the same index, and fills the boss panel and the
 * activity entries. Each AdsItem row keeps its own chosen use amount and timer text, reading stock
 * from JLAdsComponent and timers from DoubleComponent. The event classes at the bottom create or
 * re-show the home UI, hide it, open the boss view, and push hit text, activity closing and ads
 * refreshes into the live UIHomeComponent. They find that component by the name UIHome and assume
 * it exists.
 */
using System;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UIHomeComponent : Component
    {
        private Image bossIcon;
        private Text nameTex;
        private Text attTex;
        private Text hitTex;
        private Text hitTex2;

        private bool _isAds = false;

        private IConfig[] adsCfg;
        private Transform content;

        /// <summary>
        /// One entry per child of Content, built by Init in child order; UpdateAds and Update
        /// iterate it, so Init must have run before either is called.
        /// </summary>
        private System.Collections.Generic.List<AdsItem> adsList;
        /// <summary>
        /// Maps each activity type to the parent object of its button, so hiding an entry hides the
        /// whole button group; only Day7 and OnLine are registered, both in Awake.
        /// </summary>
        private System.Collections.Generic.Dictionary<ActivityType, GameObject> activityDic;

        public void Awake()
        {
            // Created first because the button setup below adds to it, and UpdateActivity and
            // Close read it afterwards.
            activityDic = new System.Collections.Generic.Dictionary<ActivityType, GameObject>();

            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            bossIcon = rc.Get<GameObject>("BossIcon").GetComponent<Image>();
            nameTex = rc.Get<GameObject>("BossName").GetComponent<Text>();
            content = rc.Get<GameObject>("Content").transform;
            hitTex = rc.Get<GameObject>("HitTex").GetComponent<Text>();
            hitTex2 = rc.Get<GameObject>("HitTex2").GetComponent<Text>();

            var tipButton = rc.Get<GameObject>("TipBtn").GetComponent<Button>();
            ActionHelper.Add(tipButton.onClick, () => {
                // CurBossID is read at click time rather than in Awake, so the tip follows boss
                // changes made after the screen was built.
                int id = Game.Scene.GetComponent<LocalPlayerComponent>().Get().CurBossID;
                Game.EventSystem.Run("LoadUIBossView", id);
            });

            var day7Btn = rc.Get<GameObject>("Day7Btn").GetComponent<Button>();
            ActionHelper.Add(day7Btn.onClick, () => ActivityClick(ActivityType.Day7));
            // The button's parent is stored, not the button; Dictionary.Add throws on a duplicate
            // key, so each activity type can be registered only once.
            activityDic.Add(ActivityType.Day7, day7Btn.gameObject.transform.parent.gameObject);

            var onLineBtn = rc.Get<GameObject>("OnLineBtn").GetComponent<Button>();
            ActionHelper.Add(onLineBtn.onClick, () => ActivityClick(ActivityType.OnLine));
            activityDic.Add(ActivityType.OnLine, onLineBtn.gameObject.transform.parent.gameObject);

            var zhaomuButton = rc.Get<GameObject>("RecruitBtn").GetComponent<Button>();
            ActionHelper.Add(zhaomuButton.onClick, RecruitClick);

            var bossIllButton = rc.Get<GameObject>("BossIllBtn").GetComponent<Button>();
            ActionHelper.Add(bossIllButton.onClick, BossIllClick);

            var adsButton = rc.Get<GameObject>("AdsBtn").GetComponent<Button>();
            ActionHelper.Add(adsButton.onClick, AdsClick);

            // Init reads content and UpdateBoss writes bossIcon and nameTex, so both must come
            // after the ReferenceCollector lookups above.
            Init();

            UpdateBoss();
            UpdateActivity();
        }

        /// <summary>
        /// Pairs Content's children with AdsCfg entries by index: child 0 gets adsCfgs[0], child 1
        /// gets adsCfgs[1], and so on. There must be at least as many AdsCfg entries as children,
        /// and any extra configs get no row.
        /// </summary>
        public void Init()
        {
            adsList = new System.Collections.Generic.List<AdsItem>();
            var adsCfgs = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(AdsCfg));
            for (int i = 0; i < content.childCount; i++)
            {
                adsList.Add(new AdsItem(content.GetChild(i).gameObject, adsCfgs[i] as AdsCfg));
            }
        }

        /// <summary>
        /// Looks up the BossCfg keyed by the player's current boss id and swaps in its sprite and
        /// name; if the lookup yields nothing, the as-cast leaves cfg null and the next line throws
        /// a NullReferenceException.
        /// </summary>
        public void UpdateBoss()
        {
            Local_PlayInfo playInfo = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            var cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(BossCfg), playInfo.CurBossID) as BossCfg;
            bossIcon.sprite = ImageFactory.Create(cfg.Alats, cfg.BossIco);
            nameTex.text = cfg.BossName;
        }
        /// <summary>
        /// Keeps a two-line log of recent gains. The older line moves from hitTex2 up to hitTex,
        /// and the new message and count go into hitTex2. After messages A and then B, hitTex shows
        /// A and hitTex2 shows B.
        /// </summary>
        public void UpdateHitTex(string message, int num, int xw)
        {
            hitTex.text = hitTex2.text;
            hitTex2.text = $"获得： {message} * {num}";
        }

        /// <summary>
        /// Full refresh of every row: stock count, the chosen amount reset to 1, and the timer text
        /// for the specially handled goods id.
        /// </summary>
        public void UpdateAds()
        {
            adsList.ForEach(v => v.Update());
        }

        /// <summary>
        /// Lighter than UpdateAds: it changes only each row's countdown text and leaves stock
        /// counts and chosen amounts alone.
        /// </summary>
        public void Update()
        {
            adsList.ForEach(v => v.UpdateTex());
        }

        /// <summary>
        /// Shows or hides each activity's button group from its component's Check result; both
        /// components must exist on Game.Scene and both keys must have been registered in Awake.
        /// </summary>
        public void UpdateActivity()
        {
            var showDay7 = Game.Scene.GetComponent<LocalDay7Component>().Check();
            activityDic[ActivityType.Day7].SetActive(showDay7);

            var showOnLine = Game.Scene.GetComponent<LocalOnLineComponent>().Check();
            activityDic[ActivityType.OnLine].SetActive(showOnLine);
        }

        public void Open(ActivityType type)
        {

        }

        /// <summary>
        /// Hides a group without consulting its Check; the ContainsKey guard makes an unregistered
        /// type a no-op.
        /// </summary>
        public void Close(ActivityType type)
        {
            if (activityDic.ContainsKey(type))
            {
                activityDic[type].SetActive(false);
            }
        }

        void ActivityDay7()
        {
            ActivityClick(ActivityType.Day7);
        }

        /// <summary>
        /// Types other than Day7 and OnLine match no case and do nothing.
        /// </summary>
        void ActivityClick(ActivityType type)
        {
            switch (type)
            {
                case ActivityType.Day7:
                    Game.EventSystem.Run("LoadUIDay7View");
                    break;
                case ActivityType.OnLine:
                    Game.EventSystem.Run("LoadUIOnLine");
                    break;
            }
        }

        void RecruitClick()
        {
            Game.EventSystem.Run("LoadUIRecruit");
        }

        void BossIllClick()
        {
            Game.EventSystem.Run("LoadUIBossIll");
        }

        void AdsClick()
        {
            Game.EventSystem.Run("LoadUIAds");
        }

        /// <summary>
        /// Reusable reward cell that starts hidden; Update fills its icon and count text by goods
        /// type and shows the cell only for the four handled types.
        /// </summary>
        private class BossItem
        {
            private GameObject gameObject;
            private Text countTex;
            private Image icon;

            public bool isUse;

            public BossItem(GameObject cell)
            {
                gameObject = cell;
                countTex = cell.transform.Find("Text").GetComponent<Text>();
                icon = cell.transform.Find("Image").GetComponent<Image>();
                gameObject.SetActive(false);
            }

            /// <summary>
            /// count defaults to 1. Gold always shows the number formatted by
            /// BinaryComponent.GetNumber, equipment and gifts show no count, and plain goods show
            /// the number only above 1, so 1 gives empty text and 5 shows 5. An unhandled type
            /// returns before SetActive and leaves the cell's visibility unchanged.
            /// </summary>
            public void Update(GoodsType type, int id, long count = 1)
            {
                switch (type)
                {
                    case GoodsType.Glod:
                        var goldCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), id) as GoodsCfg;
                        icon.sprite = ImageFactory.Create(goldCfg.Atlas, goldCfg.IconImg);
                        countTex.text = Game.Scene.GetComponent<BinaryComponent>().GetNumber(count);
                        break;
                    case GoodsType.Eq:
                        var eqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), id) as RoleEqCfg;
                        icon.sprite = ImageFactory.Create(eqCfg.Alats, eqCfg.EqImage);
                        countTex.text = "";
                        break;
                    case GoodsType.Gift:
                        var giftCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GiftCfg), id) as GiftCfg;
                        icon.sprite = ImageFactory.Create(giftCfg.Atlas, giftCfg.IconImg);
                        countTex.text = "";
                        break;
                    case GoodsType.Goods:
                        var goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), id) as GoodsCfg;
                        icon.sprite = ImageFactory.Create(goodsCfg.Atlas, goodsCfg.IconImg);
                        countTex.text = count > 1 ? count.ToString() : "";
                        break;
                    default:
                        return;
                }
                gameObject.SetActive(true);
            }

            public void Hide()
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// One row of the ads list, bound to one AdsCfg. Its count field is the amount the player
        /// chooses to use: Sub and Add keep it between 1 and 9, and Update resets it to 1.
        /// </summary>
        private class AdsItem
        {
            private GameObject gameObject;
            private int count;
            private AdsCfg cfg;

            private Image icon;
            private Text nameTex;
            private Text decTex;
            private Text countTex;
            private Text useTex;
            private Text timeTex;
            private Button subBtn;
            private Button addBtn;
            private Button useBtn;

            private DoubleComponent doubleComponent;
            private BinaryComponent BinaryComponent;

            public AdsItem(GameObject cell, AdsCfg cfg)
            {
                this.cfg = cfg;

                gameObject = cell;

                // Child paths are fixed; if a child is missing, Find returns null and the
                // GetComponent call on it throws.
                icon = cell.transform.Find("Prop/Icon").GetComponent<Image>();
                nameTex = cell.transform.Find("Prop/Name").GetComponent<Text>();
                decTex = cell.transform.Find("Prop/Des").GetComponent<Text>();
                useTex = cell.transform.Find("Prop/useTex").GetComponent<Text>();
                countTex = cell.transform.Find("Prop/CountTex").GetComponent<Text>();
                timeTex = cell.transform.Find("Prop/time").GetComponent<Text>();

                subBtn = cell.transform.Find("Prop/sub").GetComponent<Button>();
                addBtn = cell.transform.Find("Prop/add").GetComponent<Button>();
                useBtn = cell.transform.Find("Prop/UseBtn").GetComponent<Button>();

                // The icon and name come from the GoodsCfg referenced by cfg.GoodsId, while the
                // description comes from the AdsCfg itself.
                var propCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), cfg.GoodsId) as GoodsCfg;

                icon.sprite = ImageFactory.Create(propCfg.Atlas, propCfg.IconImg);
                nameTex.text = propCfg.Name;
                decTex.text = cfg.Dec;

                ActionHelper.Add(subBtn.onClick, Sub);
                ActionHelper.Add(addBtn.onClick, Add);
                ActionHelper.Add(useBtn.onClick, OnClick);

                doubleComponent = Game.Scene.GetComponent<DoubleComponent>();

                this.BinaryComponent = Game.Scene.GetComponent<BinaryComponent>();

                // Sets count from its default 0 to 1 and fills the stock and timer text, so the
                // row is consistent before any click.
                Update();
            }

            /// <summary>
            /// Decrements, then clamps up to 1, so Sub at 1 leaves 1.
            /// </summary>
            void Sub()
            {
                count--;
                count = count < 1 ? 1 : count;
                useTex.text = count.ToString();
            }

            /// <summary>
            /// Increments, then clamps down to 9, so Add at 9 leaves 9.
            /// </summary>
            void Add()
            {
                count++;
                count = count > 9 ? 9 : count;
                useTex.text = count.ToString();
            }

            /// <summary>
            /// Stock comes from JLAdsComponent. For goods id 18001005, the timer text is the raw
            /// value from DoubleComponent.Get followed by a unit label, and it is blank when that
            /// value is zero or less. Other ids leave their timer text to UpdateTex.
            /// </summary>
            public void Update()
            {
                countTex.text = Game.Scene.GetComponent<JLAdsComponent>().GetCount(cfg.GoodsId).ToString();

                count = 1;
                useTex.text = count.ToString();

                if (cfg.GoodsId == 18001005)
                {
                    long time = doubleComponent.Get(cfg.GoodsId);
                    timeTex.text = time <= 0 ? "" : $"{time} 秒";
                }
            }

            /// <summary>
            /// For other ids, the value from DoubleComponent.Get is treated as an end time and
            /// compared with BinaryComponent.GetTime. Once server time reaches it the text is
            /// cleared; otherwise GetCountDown formats it. Id 18001005 returns early so the text
            /// that Update set for it is kept.
            /// </summary>
            public void UpdateTex()
            {
                if (cfg.GoodsId == 18001005)
                {
                    return;
                }
                long time = doubleComponent.Get(cfg.GoodsId);
                long serverTime = this.BinaryComponent.GetTime();
                if (serverTime >= time)
                {
                    timeTex.text = "";
                    return;
                }
                timeTex.text = this.BinaryComponent.GetCountDown(time);
            }

            /// <summary>
            /// Acts only if JLAdsComponent.Check accepts the chosen amount. Each type adds count
            /// times a fixed duration to its own DoubleComponent id; for example, Automatic with
            /// count 3 adds 3*15*60 = 2700. Every type except Lixian also fires StartAutoBoss with
            /// the matching AdsType, and Lixian uses AddLiXian instead. An unknown type returns
            /// before Sub, so nothing is consumed. The row's text is not refreshed here.
            /// </summary>
            void OnClick()
            {
                JLAdsComponent jlAdsComponent = Game.Scene.GetComponent<JLAdsComponent>();
                if (jlAdsComponent.Check(cfg.GoodsId, count))
                {
                    switch ((AdsItemType)cfg.Type)
                    {
                        case AdsItemType.Automatic:
                            Game.Scene.GetComponent<DoubleComponent>().Add(18001001, count * 15 * 60);
                            Game.EventSystem.Run("StartAutoBoss", AdsType.ZiDong);
                            break;
                        case AdsItemType.Gold:
                            Game.Scene.GetComponent<DoubleComponent>().Add(18001002, count * 15 * 60);
                            Game.EventSystem.Run("StartAutoBoss", AdsType.JinBi);
                            break;
                        case AdsItemType.Fight:
                            Game.Scene.GetComponent<DoubleComponent>().Add(18001003, count * 20 * 60);
                            Game.EventSystem.Run("StartAutoBoss", AdsType.ShangHai);
                            break;
                        case AdsItemType.Lixian:
                            Game.Scene.GetComponent<DoubleComponent>().AddLiXian(18001005, count * 2 * 60 * 60);
                            break;
                        case AdsItemType.Xianxiu:
                            Game.Scene.GetComponent<DoubleComponent>().Add(18001004, count * 25 * 60);
                            Game.EventSystem.Run("StartAutoBoss", AdsType.XiuXian);
                            break;
                        default:
                            return;
                    }
                    jlAdsComponent.Sub(cfg.GoodsId, count);
                }
                else
                {
                    // On a failed Check nothing is added or consumed; only the dialog event fires
                    // with its message string.
                    Game.EventSystem.Run("ShowDig", "数量不足！");
                }
            }
        }
    }

    /// <summary>
    /// Keeps a single UIHome instance: the first load creates and registers it, and later loads
    /// only show it again.
    /// </summary>
    [Event("LoadUIHome")]
    public class LoadUIHome : AEvent
    {
        public override void Run()
        {
            UI _ui = Game.Scene.GetComponent<UIComponent>().Get("UIHome");

            if (_ui == null)
            {
                _ui = UIFactory<UIHomeComponent>.Create("UIHome");
                Game.Scene.GetComponent<UIComponent>().Add(_ui);
            }
            else
            {
                _ui.Show();
            }
        }
    }

    /// <summary>
    /// Only hides, so the instance and its components stay alive for the next LoadUIHome; UIHome
    /// must already be registered because the lookup result is used directly.
    /// </summary>
    [Event("UninstallUIHome")]
    public class UninstallUIHome : AEvent
    {
        public override void Run()
        {
            UI _ui = Game.Scene.GetComponent<UIComponent>().Get("UIHome");
            _ui.Hide();
        }
    }

    /// <summary>
    /// A new boss view is created on each call, and after registration Open is called through
    /// UIBossViewComponent.Instance with the boss id from the tip button.
    /// </summary>
    [Event("LoadUIBossView")]
    public class LoadUIBossView : AEvent<int>
    {
        public override void Run(int id)
        {
            UI _ui = UIFactory<UIBossViewComponent>.Create("UIBossView");
            Game.Scene.GetComponent<UIComponent>().Add(_ui);

            UIBossViewComponent.Instance.Open(id);
        }
    }

    /// <summary>
    /// Counterpart of LoadUIBossView: it removes the view and unloads the view's bundle, since each
    /// load builds a fresh one.
    /// </summary>
    [Event("UninstallUIBossView")]
    public class UninstallUIBossView : AEvent
    {
        public override void Run()
        {

            Game.Scene.GetComponent<UIComponent>().Remove("UIBossView");

            ETModel.ResourcesComponent _resourcesComponent = ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>();
            _resourcesComponent.UnloadBundle(AssetBundleHelper.StringToAB("UIBossView"));
        }
    }

    /// <summary>
    /// Forwards gain messages, including the xw argument, to UpdateHitTex; UIHome must already
    /// exist.
    /// </summary>
    [Event("UpdateXianData")]
    public class UpdateXianData : AEvent<string, int, int>
    {
        public override void Run(string message, int num, int xw)
        {
            UIHomeComponent homeComponent = Game.Scene.GetComponent<UIComponent>().Get("UIHome").GetComponent<UIHomeComponent>(); ;
            homeComponent.UpdateHitTex(message, num, xw);
        }
    }

    /// <summary>
    /// Hides the given activity's button group through Close rather than re-evaluating it with
    /// UpdateActivity.
    /// </summary>
    [Event("UpdateActivity")]
    public class UpdateActivity : AEvent<ActivityType>
    {
        public override void Run(ActivityType type)
        {
            UIHomeComponent homeComponent = Game.Scene.GetComponent<UIComponent>().Get("UIHome").GetComponent<UIHomeComponent>();
            homeComponent.Close(type);
        }
    }

    /// <summary>
    /// Triggers the full ads refresh, which also resets every row's chosen amount to 1.
    /// </summary>
    [Event("UpdateYaoshi")]
    public class UpdateYaoshi : AEvent
    {
        public override void Run()
        {
            UIHomeComponent homeComponent = Game.Scene.GetComponent<UIComponent>().Get("UIHome").GetComponent<UIHomeComponent>();
            homeComponent.UpdateAds();
        }
    }
}
