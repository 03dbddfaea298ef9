/*
 * Event handlers for the UIReward view: loading takes a message, builds the view with a
 * UIRewardComponent, adds it to UIComponent and hands the message to Open. Unloading removes the
 * view and unloads its bundle.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUIReward")]
    public class LoadUIReward : AEvent<string>
    {
        public override void Run(string message)
        {
            UI ui = UIFactory<UIRewardComponent>.Create("UIReward");
            Game.Scene.GetComponent<UIComponent>().Add(ui);

            ui.GetComponent<UIRewardComponent>().Open(message);

        }
    }

    [Event("UninstallUIReward")]
    public class UninstallUIReward : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIReward");
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle(AssetBundleHelper.StringToAB("UIReward"));
        }
    }

}
