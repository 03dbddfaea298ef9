/*
 * Event handlers for the level panel and its bag panel. UIXianX is created and hidden the first
 * time it loads, which Init does at start-up, and afterwards it is only shown or hidden, so its
 * UIXXComponent state survives between openings. UIXXBag, by contrast, is created on each load and
 * removed together with its asset bundle on uninstall. UpdateXianData credits XiuWei and, if the
 * panel exists, logs the gain on it.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
    /// <summary>
    /// 等级界面
    /// </summary>
    [Event("LoadUIXX")]

    public class LoadUIXX : AEvent
    {
        public override void Run()
        {
            // The first call creates and hides the panel; later calls only show it.
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIXianX");
            if (ui == null)
            {
                ui = UIFactory<UIXXComponent>.Create("UIXianX");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
                ui.Hide();
            }
            else
            {
                ui.Show();
            }


        }
    }


    [Event("UninstallUIXX")]

    public class UninstallUIXX : AEvent
    {
        public override void Run()
        {
            UI ui = Game.Scene.GetComponent<UIComponent>().Get("UIXianX");
            // This only hides the panel. It uses Get's result without a null check, so the panel
            // must already have been loaded.
            ui.Hide();
        }
    }



    /// <summary>
    /// 等级界面
    /// </summary>
    [Event("UpdateXianData")]

    public class XXUPDATETEX : AEvent<string, int, int>
    {
        public override void Run(string message, int count, int xiuWei)
        {
            // Credited first, so the panel below shows the new total.
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_XiuWei(xiuWei);
            // If the panel was never loaded, XiuWei is still credited but nothing is logged.
            if (Game.Scene.GetComponent<UIComponent>().Get("UIXianX") != null)
            {
                UIXXComponent xxComponent = Game.Scene.GetComponent<UIComponent>().Get("UIXianX").GetComponent<UIXXComponent>();
                // For example, message "A", count 3, xiuWei 20 gives "消耗A * 3， 修为值 + 20".
                string str = string.Format("消耗{0} * {1}， 修为值 + {2}", message, count, xiuWei);
                xxComponent.UpdateTex(str);
            }
        }

        [Event("LoadUIXXBag")]

        public class LoadUIXXBag : AEvent
        {
            public override void Run()
            {
                // A fresh UIXXBag is built on every load. UninstallUIXXBag below removes it and
                // unloads its bundle.
                UI ui = UIFactory<UIXXBagComponent>.Create("UIXXBag");
                Game.Scene.GetComponent<UIComponent>().Add(ui);
            }
        }

        [Event("UninstallUIXXBag")]

        public class UninstallUIXXBag : AEvent
        {
            public override void Run()
            {
                Game.Scene.GetComponent<UIComponent>().Remove("UIXXBag");
                // The bundle name comes from StringToAB applied to the same UI name that was
                // removed.
                ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>().UnloadBundle(ETModel.AssetBundleHelper.StringToAB("UIXXBag"));
            }
        }
    }
}
