/*
 * Keeps a persistent map from id to a long value through BinaryComponent. The map is loaded once
 * in Awake and saved again as a LocalAdsDouble string after each change. Add treats the value as
 * an end time that is extended or restarted from now, while AddLiXian and RemoveLiXian treat it as
 * a plain counter.
 */
namespace ETHotfix
{
    /// <summary>
    /// 存储本地购买信息
    /// </summary>
    [ETModel.ObjectSystem]
    public class DoubleComponentAwakeSystem : AwakeSystem<DoubleComponent>
    {
        public override void Awake(DoubleComponent self)
        {
            self.Awake();
        }
    }

    public class DoubleComponent : Component
    {
        BinaryComponent component;

        LocalAdsDouble localAds;

        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            // A missing or empty saved string starts an empty LocalAdsDouble.
            string s = component.Load(typeof(LocalAdsDouble).FullName);
            if (string.IsNullOrEmpty(s))
            {
                localAds = new LocalAdsDouble();
            }
            else
            {
                localAds = new LocalAdsDouble(s);
            }
        }

        //获取Double效果值
        public long Get(int id)
        {
            // Returns -1 for an id that was never added. Otherwise it returns the stored value,
            // which may already be in the past.
            if (localAds.times.ContainsKey(id))
            {
                return localAds.times[id];
            }
            else return -1;
        }



        //添加Double效果
        public void Add(int id, int time)
        {
            if (localAds.times.ContainsKey(id))
            {
                // A still-active time is extended and an expired one restarts from now. With
                // GetTime 1000 and time 300, a stored 1200 becomes 1500 and a stored 900 becomes
                // 1300.
                if (localAds.times[id] >= component.GetTime())
                {
                    localAds.times[id] += time;
                }
                else
                {
                    localAds.times[id] = component.GetTime() + time;
                }
            }
            else
            {
                localAds.times.Add(id, component.GetTime() + time);
            }
            component.Save(typeof(LocalAdsDouble).FullName, localAds.ToString());
        }

        //离线收益点击广告
        public void AddLiXian(int id, int time)
        {
            if (!localAds.times.ContainsKey(id))
            {
                localAds.times.Add(id, 0);
            }

            // Adds directly to the stored value without using the current time; new ids start at
            // 0.
            localAds.times[id] += time;

            component.Save(typeof(LocalAdsDouble).FullName, localAds.ToString());
        }

        public void RemoveLiXian(int id, long time)
        {


            // The id must already be present. The result is clamped at 0, so 50 minus 80 is stored
            // as 0.
            localAds.times[id] -= time;

            if (localAds.times[id] <= 0)
            {
                localAds.times[id] = 0;
            }

            component.Save(typeof(LocalAdsDouble).FullName, localAds.ToString());

            // Raised after the save, so listeners read the updated value.
            Game.EventSystem.Run(EventIdType.UpdateYaoshi);
        }
    }
}
