/*
 * Shows a shared confirm dialog with a title, a message and one or two buttons, each tied to a
 * callback set per call. Open stores the callbacks and text on the single component, then fires
 * LoadUITip. Either button fires UninstallUITip and then runs its own callback. The static
 * Instance points at the most recently awoken component.
 */
using ETModel;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UITipComponentAwakeSystem : AwakeSystem<UITipComponent>
    {
        public override void Awake(UITipComponent self)
        {
            self.Awake();
        }
    }

    public class UITipComponent : Component
    {
        /// <summary>
        /// Set in Awake, so it is usable only after the UITip UI has been created once.
        /// </summary>
        public static UITipComponent Instance;
        private Action quxiaoCall;//取消回调
        private Action quedingCall;//确定回调
        private Text tipTex;
        private Text conTex;
        private Button quxiaoBtn;
        private Button quedingBtn;

        public void Awake()
        {
            Instance = this;
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            tipTex = rc.Get<GameObject>("TipTex").GetComponent<Text>();
            conTex = rc.Get<GameObject>("ConTex").GetComponent<Text>();
            quxiaoBtn = rc.Get<GameObject>("quxiaoBtn").GetComponent<Button>();
            quedingBtn = rc.Get<GameObject>("quedingBtn").GetComponent<Button>();
            quxiaoBtn.onClick.Add(QuXiaoClick);
            quedingBtn.onClick.Add(QueDingClick);


        }

        /// <summary>
        /// Each Open replaces both callbacks and both texts, so only the last caller's callbacks
        /// run. With BtnType.One the cancel button is hidden, and any other type shows both
        /// buttons.
        /// </summary>
        public void Open(BtnType btnType, string con,Action quxiaoCall,Action quedingCall,string tip = "提示")
        {
            this.quxiaoCall = quxiaoCall;
            this.quedingCall = quedingCall;
            tipTex.text = tip;
            conTex.text = con;

            quxiaoBtn.gameObject.SetActive(btnType != BtnType.One);
            Game.EventSystem.Run("LoadUITip");
        }

        private void QuXiaoClick()
        {
            // Each button hides the dialog first, then runs its own callback, so a callback may open
            // the dialog again. A null callback just closes the dialog.
            Game.EventSystem.Run("UninstallUITip");
            if (quxiaoCall != null)
            {
                quxiaoCall();
            }
        }

        private void QueDingClick()
        {
            Game.EventSystem.Run("UninstallUITip");
            if (quedingCall != null)
            {
                quedingCall();
            }
        }
    }

    [Event("LoadUITip")]
    public class LoadUITip : AEvent//打开界面
    {
        public override void Run()
        {
            // The first run creates, registers and hides the panel. Later runs show the one
            // already registered under UITip.
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UITip");
            if (ui == null)
            {
                ui = UIFactory<UITipComponent>.Create("UITip");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
                ui.Hide();
            }
            else
            {
                ui.Show();
            }
        }
    }


    [Event("UninstallUITip")]
    public class UninstallUITip : AEvent//卸载界面
    {
        public override void Run()
        {
            // Expects UITip to be registered already by LoadUITip. The panel is hidden, not
            // removed, so the next Open reuses it.
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UITip");
            ui.Hide();
        }
    }

}
