/*
 * Event handlers for the boss-hit panel: load and uninstall create or remove it, and the others
 * pass their arguments to the live UIAutoBossComponent to start a boost, play the pickup animation
 * or show floating gold and damage numbers.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Event("LoadUIAutoBoss")]
    public class LoadUIAutoBoss:AEvent
    {
        public override void Run()
        {
          var ui=UIFactory<UIAutoBossComponent>.Create("UIAutoBoss");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }
    
    [Event("UninstallUIAutoBoss")]
    public class UninstallUIAutoBoss:AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIAutoBoss");
            // The bundle is unloaded only after the panel has been removed from UIComponent.
            ETModel.Game.Scene.GetComponent<ResourcesComponent>().UnloadBundle("UIAutoBoss".StringToAB());
        }
    }

    //开始自动点击
    [Event("StartAutoBoss")]
    public class StartAutoBoss : AEvent<AdsType>
    {
        public override void Run(AdsType type)
        {
            // Looks the panel up by the name "UIAutoBoss", so this handler, like the three below,
            // assumes LoadUIAutoBoss has run and the panel is still registered.
            var ui = Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss").GetComponent<UIAutoBossComponent>();
            ui.AutoClickBoss(type);
        }
    }
    
        //动画
    [Event("AnimationWZ")]
    public class AnimationWZ : AEvent<int,string>
    {
        public override void Run(int type,string name)
        {
            var ui = Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss").GetComponent<UIAutoBossComponent>();
            ui.Animation_qubao(type, name);
        }
    }
    
            [Event("Getmoney")]
        public class Getmoney : AEvent<string>
        {
            public override void Run(string moneyValue)
            {
                var ui = Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss").GetComponent<UIAutoBossComponent>();
                // The floating text is started without being awaited, so the handler returns at
                // once.
                ui.TextChange_Money(moneyValue).Coroutine();
            }
        }
    
    
        [Event("BossBlood")]
    public class BossBlood : AEvent<string>
    {
        public override void Run(string bloodValue)
        {
            var ui = Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss").GetComponent<UIAutoBossComponent>();
            ui.TextChange_Blood(bloodValue).Coroutine();
        }
    }
    
}
