using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// After a 7-day claim, refreshes the 7-day view if it is open.
    /// </summary>
    [Event("UpdateDay7Item")]
    public class UpdateDay7Item : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Get("UIDay7View")?.GetComponent<Day7Component>().Update();
        }
    }
}
