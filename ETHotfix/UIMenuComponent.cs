/*
 * Runs the bottom menu bar that switches between top-level screens and shows gold and diamond
 * totals. Each tab handler fires its screen's load event, then the uninstall event stored from the
 * previous tab, records the new pair, and moves a highlight sprite under the clicked button.
 * Clicking the tab already showing does nothing. On Awake, Init opens the home tab and fills both
 * counters from local player info, and the UpdateGold and UpdateDis events push later changes into
 * the live component.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Hooks the engine's awake pass to UIMenuComponent.Awake.
    /// </summary>
    [ObjectSystem]
    public class UIMenuComponentAwakeSystem : AwakeSystem<UIMenuComponent>
    {
        public override void Awake(UIMenuComponent self)
        {
            self.Awake();
        }
    }

    public class UIMenuComponent : Component
    {
        private Button _homeBtn;
        private Button _attendantBtn;
        private Button _bagBtn;
        private Button _shopBtn;
        private Button _setBtn;

        private Text _goldTex;
        private Text _disTex;



        /// <summary>
        /// Name of the screen on display, used only to ignore clicks on the current tab; it is null
        /// until the first tab opens.
        /// </summary>
        private string _curUI;

        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

            this._homeBtn = rc.Get<GameObject>("ZYBtn").GetComponent<Button>();
            this._attendantBtn = rc.Get<GameObject>("CCBtn").GetComponent<Button>();
            this._bagBtn = rc.Get<GameObject>("BagBtn").GetComponent<Button>();
            this._shopBtn = rc.Get<GameObject>("ShopBtn").GetComponent<Button>();
            this._setBtn = rc.Get<GameObject>("BBXBtn").GetComponent<Button>();

            this._goldTex = rc.Get<GameObject>("GoldTex").GetComponent<Text>();
            this._disTex = rc.Get<GameObject>("DisTex").GetComponent<Text>();

            ActionHelper.Add(this._homeBtn.onClick, HomeOnClick);
            ActionHelper.Add(this._attendantBtn.onClick, AttendantOnClick);
            ActionHelper.Add(this._bagBtn.onClick, BagOnClick);
            ActionHelper.Add(this._shopBtn.onClick, ShopOnClick);
            ActionHelper.Add(this._setBtn.onClick, SetOnClick);

            Init();
        }

        /// <summary>
        /// Event name that closes the screen currently shown; it starts as "Null", so the first tab
        /// switch runs an event of that name instead of an uninstall.
        /// </summary>
        private string _lstUI = "Null";

        private void Init()
        {
            // The home screen is opened as part of creating the menu, before the counters are
            // filled.
            HomeOnClick();
            Local_PlayInfo playInfo = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
            UpdateGold(playInfo.GoldCount);
            UpdateDis(playInfo.DiamondsCount);
        }

        public void UpdateGold(long count)
        {
            _goldTex.text = count.ToString();
        }

        public void UpdateDis(int count)
        {
            _disTex.text = count.ToString();
        }

        /// <summary>
        /// Loads the new screen first and uninstalls the previous one second. Home and settings
        /// only hide on uninstall, so switching back to them re-shows the kept instance.
        /// </summary>
        void HomeOnClick()
        {
            if (_curUI != "UIHome")
            {
                Game.EventSystem.Run("LoadUIHome");
                Game.EventSystem.Run(_lstUI);

                _lstUI = "UninstallUIHome";
                _curUI = "UIHome";

                DBComponent.Instance.ChangeParent("Select_Yellow_Sprite", this._homeBtn.transform);
            }
        }

        void AttendantOnClick()
        {
            if (_curUI != "UISkill")
            {
                Game.EventSystem.Run("LoadUISkill");
                Game.EventSystem.Run(_lstUI);

                _lstUI = "UninstallUISkill";
                _curUI = "UISkill";

                DBComponent.Instance.ChangeParent("Select_Yellow_Sprite", this._attendantBtn.transform);
            }
        }

        void BagOnClick()
        {
            if (_curUI != "UIBag")
            {
                Game.EventSystem.Run("LoadUIBag");
                Game.EventSystem.Run(_lstUI);

                _lstUI = "UninstallUIBag";
                _curUI = "UIBag";

                DBComponent.Instance.ChangeParent("Select_Yellow_Sprite", this._bagBtn.transform);
            }
        }

        void ShopOnClick()
        {
            if (_curUI != "UIXianX")
            {
                // The guard key UIXianX differs from the event names LoadUIXX and UninstallUIXX;
                // only _curUI is compared against it.
                Game.EventSystem.Run("LoadUIXX");
                Game.EventSystem.Run(_lstUI);

                _lstUI = "UninstallUIXX";
                _curUI = "UIXianX";

                DBComponent.Instance.ChangeParent("Select_Yellow_Sprite", this._shopBtn.transform);
            }
        }

        void SetOnClick()
        {
            if (_curUI != "UISet")
            {
                Game.EventSystem.Run("LoadUISet");
                Game.EventSystem.Run(_lstUI);

                _lstUI = "UninstallUISet";
                _curUI = "UISet";

                DBComponent.Instance.ChangeParent("Select_Yellow_Sprite", this._setBtn.transform);
            }
        }

    }

    /// <summary>
    /// Creates a new menu on every call, without the existing-instance check that the home and
    /// settings loaders use.
    /// </summary>
    [Event("LoadUIMenu")]
    public class LoadUIMenu : AEvent
    {
        public override void Run()
        {
            UI _ui = UIFactory<UIMenuComponent>.Create("UIMenu");

            Game.Scene.GetComponent<UIComponent>().Add(_ui);
        }
    }

    [Event("UninstallUIMenu")]
    public class UninstallUIMenu : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIMenu");

            ETModel.ResourcesComponent _resourcesComponent = ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>();
            _resourcesComponent.UnloadBundle(AssetBundleHelper.StringToAB("UIMenu"));
        }
    }

    /// <summary>
    /// Looks up the menu by the name UIMenu with no null check, so the menu must be loaded;
    /// UpdateDis below follows the same rule.
    /// </summary>
    [Event("UpdateGold")]
    public class UpdateGold : AEvent<long>
    {
        public override void Run(long count)
        {
            UIMenuComponent _menuComponent = Game.Scene.GetComponent<UIComponent>().Get("UIMenu").GetComponent<UIMenuComponent>();
            _menuComponent.UpdateGold(count);
        }
    }

    [Event("UpdateDis")]
    public class UpdateDis : AEvent<int>
    {
        public override void Run(int count)
        {
            UIMenuComponent _menuComponent = Game.Scene.GetComponent<UIComponent>().Get("UIMenu").GetComponent<UIMenuComponent>();
            _menuComponent.UpdateDis(count);
        }
    }
}
