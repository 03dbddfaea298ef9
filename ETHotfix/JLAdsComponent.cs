using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Reward ads and the boost items (18001001..18001005) they give. Item counts and the ad rows'
    /// cooldowns are saved as Local_Ads. An ad grants what the ad-free (VIP) branch of the same
    /// caller grants without one. Awake shows the splash ad (KPAdsComponentAwakeSystem).
    /// </summary>
    public class JLAdsComponent : Component
    {
        /// <summary>
        /// 激励视频代码位ID
        /// </summary>
        private const string RewardSlotID = "YOUR_REWARD_SLOT_ID";

        /// <summary>
        /// Longest wait for a reward ad to load, in ms.
        /// </summary>
        private const long LoadTimeOut = 10000;

        private BinaryComponent component;
        private Local_Ads localAds;

        /// <summary>
        /// True while an ad loads, so a second tap starts no second ad.
        /// </summary>
        private bool loading;

        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string str = component.Load(typeof(Local_Ads).FullName);
            localAds = string.IsNullOrEmpty(str) ? new Local_Ads() : new Local_Ads(str);
            Game.Scene.GetComponent<AdsComponent>().LoadSplashAd();
        }

        public Local_Ads Get()
        {
            return localAds;
        }

        public void Add(int id, int count)
        {
            localAds.itemCounts[id] = GetCount(id) + count;
            Save();
            Game.EventSystem.Run(EventIdType.UpdateYaoshi);
        }

        public int GetCount(int id)
        {
            return localAds.itemCounts.TryGetValue(id, out int count) ? count : 0;
        }

        public bool Check(int id, int count)
        {
            return GetCount(id) >= count;
        }

        /// <summary>
        /// An id whose count drops below 1 is removed.
        /// </summary>
        public void Sub(int id, int count)
        {
            int left = GetCount(id) - count;
            if (left < 1)
            {
                localAds.itemCounts.Remove(id);
            }
            else
            {
                localAds.itemCounts[id] = left;
            }
            Save();
            Game.EventSystem.Run(EventIdType.UpdateYaoshi);
        }

        /// <summary>
        /// After a watched ad: ZhaoMu gives 20 recruits, XianShi 2000 diamonds, a boost item 10 of
        /// it; the AdsCfg row of that id then waits AdsCfg.Time seconds.
        /// </summary>
        public async ETVoid ShowAds(AdsType type)
        {
            if (!await PlayRewardAd())
            {
                return;
            }
            switch (type)
            {
                case AdsType.ZhaoMu:
                    Game.Scene.GetComponent<LocalRecruitComponent>().Add(20);
                    break;
                case AdsType.XianShi:
                    Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(2000);
                    break;
                default:
                    Add((int)type, 10);
                    break;
            }
            foreach (AdsCfg cfg in Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(AdsCfg)))
            {
                if (cfg.GoodsId == (int)type)
                {
                    if (!localAds.adCooldowns.ContainsKey(cfg.GoodsId))
                    {
                        localAds.adCooldowns.Add(cfg.GoodsId, new LocalAdsInfo { ID = cfg.GoodsId });
                    }
                    localAds.adCooldowns[cfg.GoodsId].NxtTime = component.GetTime() + cfg.Time;
                    Save();
                    break;
                }
            }
        }

        /// <summary>
        /// After a watched ad, grants the shop row's reward table (UIShopComponent.Reward).
        /// </summary>
        public async ETVoid ShowGift(int index)
        {
            if (await PlayRewardAd())
            {
                UIShopComponent.Reward(index);
            }
        }

        /// <summary>
        /// Loads a reward ad, waits for it in 100 ms steps up to LoadTimeOut, and plays it. True
        /// when the ad was shown; a failed or timed-out load shows a notice.
        /// </summary>
        private async ETTask<bool> PlayRewardAd()
        {
            if (loading)
            {
                return false;
            }
            loading = true;
            AdsComponent ads = Game.Scene.GetComponent<AdsComponent>();
            try
            {
                ads.LoadRewardAd(RewardSlotID);
                for (long waited = 0; ads.errorType == AdsComponent.AdsError.None && waited < LoadTimeOut; waited += 100)
                {
                    await TimerComponent.Instance.WaitAsync(100);
                }
            }
            finally
            {
                loading = false;
            }
            if (ads.errorType != AdsComponent.AdsError.Susscess)
            {
                Game.EventSystem.Run(EventIdType.ShowDig, "广告加载失败");
                return false;
            }
            ads.ShowRewardAd(out bool ok);
            if (ok)
            {
                Game.Scene.GetComponent<LocalPlayerComponent>().Change_Ads();
            }
            return ok;
        }

        private void Save()
        {
            component.Save(typeof(Local_Ads).FullName, localAds.ToString());
        }
    }
}
