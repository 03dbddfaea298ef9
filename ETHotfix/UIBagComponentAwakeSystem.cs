/*
 * Registers an awake system so that creating a UIBagComponent calls its Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIBagComponentAwakeSystem : AwakeSystem<UIBagComponent>
    {
        public override void Awake(UIBagComponent self)
        {
            self.Awake();
        }
    }

}
