/*
 * Sets up a one-button grant view. Clicking the confirm button pays 2000000 gold and 16666 through
 * ChangePlay_Dis, and adds equipment ids 13030004 and 13050005, one each, to LocalUIBagComponent.
 * Each grant is followed by its own ShowDig message. LingQu is then called, and UninstallUINewGift
 * removes the view.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class UINewGiftComponentAwakeSystem : AwakeSystem<UINewGiftComponent>
	{
		public override void Awake(UINewGiftComponent self)
		{
			self.Awake();
		}
	}
	public class UINewGiftComponent:Component
	{
        
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            
            Button btn = rc.Get<GameObject>("quedingBtn").GetComponent<Button>();

            ActionHelper.Add(btn.onClick,LqClick);
        }

        private void LqClick()
        {
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(2000000);
            Game.EventSystem.Run<string>("ShowDig", "获得灵石 <color=red>200W</color>");

            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(16666);
            Game.EventSystem.Run<string>("ShowDig", "获得仙石 <color=red>16666</color>");

            LocalUIBagComponent component = Game.Scene.GetComponent<LocalUIBagComponent>();
            // Both items go in as Local_BagType.Eq with count 1, and the final true is passed the
            // same way for each.
            component.Add(Local_BagType.Eq,13030004,1, true);
            Game.EventSystem.Run<string>("ShowDig", "获得 <color=red>五岳来福</color>");

            component.Add(Local_BagType.Eq, 13050005, 1, true);
            Game.EventSystem.Run<string>("ShowDig", "获得 <color=red>万绫之甲</color>");

            Game.Scene.GetComponent<LocalPlayerComponent>().LingQu();

            Game.EventSystem.Run("UninstallUINewGift");
        }
    }
}
