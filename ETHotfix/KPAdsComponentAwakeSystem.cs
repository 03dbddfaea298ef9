/*
 * Framework awake system that forwards JLAdsComponent creation to its Awake method.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 巨量引擎SDK 2022年12月
    /// </summary>
    [ETModel.ObjectSystem]
    public class KPAdsComponentAwakeSystem : AwakeSystem<JLAdsComponent>
    {
        public override void Awake(JLAdsComponent self)
        {
            self.Awake();
        }
    }
}
