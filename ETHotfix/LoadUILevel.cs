/*
 * Event handlers for the UILevel view: loading builds it through UIFactory with a UILevelComponent
 * and adds it to UIComponent; unloading removes it by that name.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUILevel")]
    public class LoadUILevel : AEvent
    {
        public override void Run()
        {
            UI ui = UIFactory<UILevelComponent>.Create("UILevel");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }

    [Event("UninstallUILevel")]
    public class UninstallUILevel : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UILevel");
            // The bundle is unloaded after the view is removed, using the same name that Create
            // loaded it under.
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle(AssetBundleHelper.StringToAB("UILevel"));
        }
    }

}
