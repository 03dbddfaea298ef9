/*
 * LoadUIShow builds and registers the UIShow panel, and ShowDig forwards text to that panel's
 * queue. If the panel has not been loaded, ShowDig silently drops the message.
 */
using ETModel;

namespace ETHotfix
{
    [Event("LoadUIShow")]

    public class LoadUIShow : AEvent
    {
        public override void Run()
        {
            UI ui = UIFactory<UIShowComponent>.Create("UIShow");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }

    [Event("ShowDig")]

    public class ShowDig : AEvent<string>
    {
        public override void Run(string str)
        {

            UIShowComponent show = Game.Scene.GetComponent<UIComponent>()
                .Get("UIShow")?.GetComponent<UIShowComponent>();

            show?.Open(str);
        }
    }
}
