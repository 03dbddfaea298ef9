/*
 * Two event handlers open and close the ads panel: LoadUIAds builds it through UIFactory and
 * registers it with UIComponent, and UninstallUIAds removes it by name, then unloads its bundle.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [Event("LoadUIAds")]
    public class LoadUIAds:AEvent
    {
        public override void Run()
        {
            var ui=UIFactory<UIAdsComponent>.Create("UIAds");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }
    
    [Event("UninstallUIAds")]
    public class UninstallUIAds:AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIAds");
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle("UIAds".StringToAB());
        }
    }
}
