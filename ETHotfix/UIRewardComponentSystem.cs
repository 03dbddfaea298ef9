/*
 * Shows a message in a view that can be dismissed. Awake looks up the text and the button, Open
 * puts the message on screen and keeps a copy, and the button's handler closes the view through
 * UninstallUIReward before passing the kept copy to ShowDig.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class UIRewardComponentAwakeSystem : AwakeSystem<UIRewardComponent>
	{
		public override void Awake(UIRewardComponent self)
		{
			self.Awake();
		}
	}
	public class UIRewardComponent:Component
	{
        private Text conTex;

        /// <summary>
        /// Read by the click handler after the view has been removed, so it doesn't depend on
        /// conTex.
        /// </summary>
        private string message;
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            this.conTex = rc.Get<GameObject>("conTex").GetComponent<Text>();

            Button btn = rc.Get<GameObject>("Button").GetComponent<Button>();


            // The view is removed first, then the message shown; if Open was never called, message is
            // null.
            ActionHelper.Add(btn.onClick,  ()=>{
                Game.EventSystem.Run("UninstallUIReward");
                Game.EventSystem.Run<string>("ShowDig", message);
            });
        }

        public void Open(string message)
        {
            this.conTex.text = message;

            this.message = message;
        }

    }
}
