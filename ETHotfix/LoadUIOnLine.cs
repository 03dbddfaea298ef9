/*
 * Event handlers for the UIOnLine view: loading builds it through UIFactory with an
 * OnLineComponent and adds it to UIComponent; unloading removes it by that name.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUIOnLine")]
    public class LoadUIOnLine : AEvent
    {
        public override void Run()
        {
            UI ui = UIFactory<OnLineComponent>.Create("UIOnLine");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }

    [Event("UninstallUIOnLine")]
    public class UninstallUIOnLine : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIOnLine");
            // The bundle is unloaded after the view is removed, using the same name that Create
            // loaded it under.
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle(AssetBundleHelper.StringToAB("UIOnLine"));
        }
    }

}
