using ETModel;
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

    /// <summary>
    /// Shared confirmation dialog. Instance is set in Awake, so Open is usable only after the UITip
    /// UI has been created.
    /// </summary>
    public class UITipComponent : Component
    {
        public static UITipComponent Instance;
        System.Action quxiaoCall;//取消回调
        System.Action quedingCall;//确定回调

        Text tipTex;
        Text conTex;
        Button quxiaoBtn;
        Button quedingBtn;

        public void Awake()
        {
            Instance = this;
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            tipTex = rc.Get<GameObject>("TipTex").GetComponent<Text>();
            conTex = rc.Get<GameObject>("ConTex").GetComponent<Text>();
            quxiaoBtn = rc.Get<GameObject>("quxiaoBtn").GetComponent<Button>();
            quedingBtn = rc.Get<GameObject>("quedingBtn").GetComponent<Button>();

            quxiaoBtn.onClick.Add(QiXiaoClick);
            quedingBtn.onClick.Add(QueDingClick);
        }

        /// <summary>
        /// Each call replaces both callbacks, discarding the ones from any earlier call.
        /// </summary>
        public void Open(BtnType btnType,string con,System.Action quxiaoCall,System.Action quedingCall,string tip = "提示")
        {
            this.quxiaoCall = quxiaoCall;
            this.quedingCall = quedingCall;
            tipTex.text = tip;
            conTex.text = con;
            // When btnType casts to 0, the cancel button is hidden and only confirm remains.
            quxiaoBtn.gameObject.SetActive((int)btnType != 0);
            Game.EventSystem.Run("LoadUITip");
        }
        private void QiXiaoClick()
        {
            // The callback runs before the dialog hides. A null callback just closes the dialog.
            quxiaoCall?.Invoke();
            Game.EventSystem.Run("UninstallUITip");
        }
        private void QueDingClick()
        {
            quedingCall?.Invoke();
            Game.EventSystem.Run("UninstallUITip");
        }
    }

    [Event("LoadUITip")]
    public class LoadUITip : AEvent//打开界面
    {
        /// <summary>
        /// The first LoadUITip only creates the dialog and hides it. Later calls show it.
        /// </summary>
        public override void Run()
        {
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UITip");
            if (ui == null)
            {
                ui = UIFactory<UITipComponent>.Create("UITip");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
                ui.Hide();
                return;
            }
            ui.Show();
        }
    }

    [Event("UninstallUITip")]
    public class UninstallUITip : AEvent//卸载界面
    {
        public override void Run()
        {
            UI ui =Game.Scene.GetComponent<UIComponent>().Get("UITip");
            ui.Hide();
        }
    }
}
