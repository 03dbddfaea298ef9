/*
 * Registers Awake and Update hooks for UIAdsComponent. Each forwards straight to the component's
 * own method of the same name.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIAdsComponentAwakeSystem : AwakeSystem<UIAdsComponent>
    {
        public override void Awake(UIAdsComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class UIAdsComponentUpdateSystem : UpdateSystem<UIAdsComponent>
    {
        public override void Update(UIAdsComponent self)
        {
            self.Update();
        }
    }

    
}
