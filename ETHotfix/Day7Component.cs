/*
 * Drives a seven-slot claim view. Awake takes the close button and grid from the view's
 * ReferenceCollector, wraps the grid's first seven children in Day7Item objects numbered 1 to 7,
 * and calls Update once. Update passes LocalDay7Component's record to every item only when its
 * Check returns true; otherwise the items are left untouched. The close button raises
 * UninstallUIDay7View.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class Day7ComponentAwakeSystem : AwakeSystem<Day7Component>
	{
		public override void Awake(Day7Component self)
		{
			self.Awake();
		}
	}
	public class Day7Component:Component
	{
        private Button closeBtn;

        private Day7Item[] items;
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();            
           this.closeBtn = rc.Get<GameObject>("Close").GetComponent<Button>();

            Transform _grid = rc.Get<GameObject>("grid").gameObject.transform;

            items = new Day7Item[7];

            // The grid needs at least seven children, since GetChild is called for indexes 0 to 6;
            // child i becomes day i+1.
            for (int i = 0; i < 7; ++i)
            {
                items[i] = new Day7Item(_grid.GetChild(i).gameObject,i+1);
            }
            ActionHelper.Add(closeBtn.onClick, CloseClick);

            this.Update();
        }
        public void Update()
        {
            var component = Game.Scene.GetComponent<LocalDay7Component>();

            if (component.Check())
            {
                var info = component.Get();
                for (int i = 0; i < items.Length; ++i)
                {
                    items[i].Update(info);
                }
            }
        }

        private void CloseClick()
        {
          
            Game.EventSystem.Run("UninstallUIDay7View");

        }

        
    }
}
