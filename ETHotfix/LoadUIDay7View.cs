/*
 * Event handlers for the UIDay7View view: loading builds it through UIFactory with a Day7Component
 * and adds it to UIComponent; unloading removes it by that name.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUIDay7View")]
    public class LoadUIDay7View : AEvent
    {
        public override void Run()
        {
            UI ui = UIFactory<Day7Component>.Create("UIDay7View");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }

    [Event("UninstallUIDay7View")]
    public class UninstallUIDay7View : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIDay7View");
            // The bundle is unloaded after the view is removed, using the same name that Create
            // loaded it under.
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle(AssetBundleHelper.StringToAB("UIDay7View"));
        }
    }

}
