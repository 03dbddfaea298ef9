using ETModel;

namespace ETHotfix
{
	[Event("LoadUIBag")]
	public class LoadUIBag : AEvent
	{
		public override void Run()
		{
			// Created once and afterwards only shown again, so UIBagComponent.Awake runs once and
			// its state lasts across openings.
			UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIBag");
			if(null == ui)
			{
				ui = UIFactory<UIBagComponent>.Create("UIBag");
				Game.Scene.GetComponent<UIComponent>().Add(ui);
			}
			else
			{
				ui.Show();
			}
		}
	}

	[Event("UninstallUIBag")]
	public class UninstallUIBag : AEvent
	{
		public override void Run()
		{
			// Hides rather than removes, so LoadUIBag can show the same UI again.
			UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIBag");
			ui.Hide();
		}
	}

	[Event("UpdateWearEq")]
	public class UpdateWearEq : AEvent
	{
		public override void Run()
		{
			UIBagComponent uIBagComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBag").GetComponent<UIBagComponent>();
			uIBagComponent.UpdateWearEq();
		}
	}

	[Event("UpdateBagGoods")]
	public class UpdateBagGoods : AEvent
	{
		public override void Run()
		{
			// Does nothing if the bag screen has never been created.
			if (Game.Scene.GetComponent<UIComponent>().Get("UIBag") != null)
			{
				UIBagComponent uIBagComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBag").GetComponent<UIBagComponent>();
				uIBagComponent.StrenEq();
			}
		}
	}

	[Event("UpdatePlayLV")]
	public class UpdatePlayLV : AEvent
	{
		public override void Run()
		{
			// Same guard as UpdateBagGoods: nothing to refresh before the bag screen exists.
			if (Game.Scene.GetComponent<UIComponent>().Get("UIBag") != null)
			{
				UIBagComponent uIBagComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBag").GetComponent<UIBagComponent>();
				uIBagComponent.UpdatePlayLV();
			}
		}
	}
}
