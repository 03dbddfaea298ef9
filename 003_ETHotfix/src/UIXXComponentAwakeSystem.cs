using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// Forwards the framework's Awake call to UIXXComponent's own Awake.
    /// </summary>
    [ObjectSystem]
    public class UIXXComponentAwakeSystem : AwakeSystem<UIXXComponent>
    {
        public override void Awake(UIXXComponent self)
        {
            self.Awake();
        }
    }

}
