/*
 * Event handlers for the UIGift view: loading builds it through UIFactory with a
 * UINewGiftComponent and adds it to UIComponent; unloading removes it by that name.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUINewGift")]
    public class LoadUINewGift : AEvent
    {
        public override void Run()
        {
            UI ui = UIFactory<UINewGiftComponent>.Create("UIGift");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }

    [Event("UninstallUINewGift")]
    public class UninstallUINewGift : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIGift");
            // The bundle is unloaded after the view is removed, using the same name that Create
            // loaded it under.
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle(AssetBundleHelper.StringToAB("UIGift"));
        }
    }

}
