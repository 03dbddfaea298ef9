/*
 * Keeps a daily recruit count in PlayerPrefs through BinaryComponent. Awake loads LocalRecruitInfo
 * or creates it, then resets the count to 5 when the saved date is not today. Add and Recruit
 * change the count, save at once and raise UpdateRecruitCount, while Check and Ads only read. The
 * reset happens only in Awake, so a date change during play leaves the count as it is.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class LocalRecruitComponentAwakeSystem : AwakeSystem<LocalRecruitComponent>
    {
        public override void Awake(LocalRecruitComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Daily recruit allowance of 5 per local date. Each Add also starts a cooldown that gates Ads.
    /// </summary>
    public class LocalRecruitComponent : Component
    {

        private BinaryComponent component;
        private LocalRecruitInfo info;
        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string tempstr = component.Load(typeof(LocalRecruitInfo).FullName);
            if (string.IsNullOrEmpty(tempstr))
            {
                info = new LocalRecruitInfo();
                info.Date = component.GetDate();
                info.Count = 5;
                component.Save(typeof(LocalRecruitInfo).FullName, info.ToString());
            }
            else
            {
                info = new LocalRecruitInfo(tempstr);
            }
            //刷新
            if (info.Date != component.GetDate())
            {
                // Any differing date resets, even an earlier one, and leftover or negative counts
                // are discarded rather than carried over.
                info.Date = component.GetDate();
                info.Count = 5;
                component.Save(typeof(LocalRecruitInfo).FullName, info.ToString());
            }
        }

        public LocalRecruitInfo Get()
        {
            return info;
        }

        public int GetCount()
        {
            return info.Count;
        }

        public void Add(int count = 1)
        {
            // No upper cap is applied, so the count can go above 5.
            info.Count += count;
            // Ads returns true again only after these 120 seconds have passed.
            info.NextTime = component.GetTime() + 120;
            component.Save(typeof(LocalRecruitInfo).FullName, info.ToString());
            Game.EventSystem.Run("UpdateRecruitCount");
        }

        public void Recruit()
        {
            // Not bounded here; Check reports whether any recruits remain.
            info.Count -= 1;
            component.Save(typeof(LocalRecruitInfo).FullName, info.ToString());
            Game.EventSystem.Run("UpdateRecruitCount");
        }
        public bool Check()
        {
            return info.Count > 0;
        }

        public bool Ads()
        {
            // Strictly less than, so Add at second 1000 sets NextTime 1120, and Ads first returns
            // true at second 1121.
            return info.NextTime < component.GetTime();
        }
    }
}
