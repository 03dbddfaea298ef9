/*
 * Forwards the Awake system call for LocalXXComponent to its Awake method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class LocalXXComponentAwakeSystem : AwakeSystem<LocalXXComponent>
    {
        public override void Awake(LocalXXComponent self)
        {
            self.Awake();
        }
    }
}
