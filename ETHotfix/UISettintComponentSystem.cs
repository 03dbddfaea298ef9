/*
 * Provides load and unload events for the settings screen plus its awake hook. Loading shows an
 * already registered UISet instance and creates one only when none exists. Unloading just hides
 * it, so the instance survives between visits, and the awake system forwards to
 * UISettintComponent.Awake.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{

    [Event("LoadUISet")]
    public class LoadUISet : AEvent
    {
        public override void Run()
        {
            UI _ui = Game.Scene.GetComponent<UIComponent>().Get("UISet");

            if (_ui == null)
            {
                _ui = UIFactory<UISettintComponent>.Create("UISet");
                Game.Scene.GetComponent<UIComponent>().Add(_ui);
            }
            else
            {
                _ui.Show();
            }
        }
    }

    [Event("UninstallUISet")]
    public class UninstallUISet : AEvent
    {
        public override void Run()
        {
            UI _ui = Game.Scene.GetComponent<UIComponent>().Get("UISet");
            _ui.Hide();
        }
    }


    [ObjectSystem]
    public class UISettintComponentAwakeSystem : AwakeSystem<UISettintComponent>
    {
        public override void Awake(UISettintComponent self)
        {
            self.Awake();
        }
    }

}
