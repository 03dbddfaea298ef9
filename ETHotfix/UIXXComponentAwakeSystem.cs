/*
 * Connects UIXXComponent to ET's awake pass by calling its own Awake.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;


namespace ETHotfix
{
    [ObjectSystem]
    public class UIXXComponentAwakeSystem : AwakeSystem<UIXXComponent>
    {
        public override void Awake(UIXXComponent self)
        {
            self.Awake();
        }
    }
}
