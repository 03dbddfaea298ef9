/*
 * Shows one row per AdsCfg entry, each with a description and a reward button whose label counts
 * down to that row's next allowed time. Awake binds config i to the i-th child of Content and
 * wires Close to the UninstallUIAds event, and Update forwards to every AdsItem. Cooldowns live in
 * the shared Local_Ads record from JLAdsComponent, keyed by GoodsId, and are compared with
 * BinaryComponent.GetTime.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public class UIAdsComponent:Component
    {
        public void Awake()
        {
                    ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
                    var content = rc.Get<GameObject>("Content").gameObject.transform;
                    var btnClose = rc.Get<GameObject>("Close").gameObject.GetComponent<UnityEngine.UI.Button>();
                    adsList = new List<AdsItem>();
                    var cfgs = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(AdsCfg));
                    for (int i = 0; i < cfgs.Length; i++)
                    {
                        // Configs are paired with Content children by position, so Content needs
                        // at least as many children as there are AdsCfg entries; extra children
                        // are left untouched.
                        adsList.Add(new AdsItem(content.GetChild(i).gameObject, (AdsCfg)cfgs[i]));
                    }
        
                    btnClose.onClick.Add(()=>{Game.EventSystem.Run("UninstallUIAds");});
        }

        public void Update()
        {
            adsList.ForEach(v => v.Update());
        }

        /// <summary>
        /// One row: it holds the UI references, its config and the shared cooldown record, and
        /// refreshes its label on each Update.
        /// </summary>
        class AdsItem
        {
            public AdsItem(GameObject gameObject, AdsCfg cfg)
            {
                       this.cfg = cfg;
                       gameObject.SetActive(true);
        decTex = gameObject.transform.Find("Dectex").GetComponent<UnityEngine.UI.Text>();
        adsBtnTex = gameObject.transform.Find("adsBtn/AdsTex").GetComponent<UnityEngine.UI.Text>();
        adsBtn = gameObject.transform.Find("adsBtn").GetComponent<UnityEngine.UI.Button>();
        adsBtn.onClick.Add(()=> this.Click().Coroutine());
                       binaryComponent = Game.Scene.GetComponent<BinaryComponent>();
                       localAds = Game.Scene.GetComponent<JLAdsComponent>().Get();
                       // A missing entry starts at the current time, so a new ad can be claimed at
                       // once; existing entries keep their stored time.
                       if (!localAds.adCooldowns.ContainsKey(cfg.GoodsId))
                       {
                           localAds.adCooldowns.Add(cfg.GoodsId, new LocalAdsInfo {ID = cfg.GoodsId, NxtTime = binaryComponent.GetTime()});
                       }

                       // XianShi shows only its own description; every other GoodsId is looked up
                       // in GoodsCfg to name the item granted.
                       if (cfg.GoodsId == (int)AdsType.XianShi)
                           decTex.text = "作用：" + cfg.Dec;
                       else
                       {
                           var goodscfg = (GoodsCfg) (Game.Scene.GetComponent<ConfigComponent>()
                               .Get(typeof(GoodsCfg), cfg.GoodsId));
                           decTex.text = "获得" + goodscfg.Name + " * 1。  作用：" + cfg.Dec;
                       }
            }

            private UnityEngine.UI.Text decTex;
            private UnityEngine.UI.Text adsBtnTex;

            private UnityEngine.UI.Button adsBtn;


            private AdsCfg cfg;


            private BinaryComponent binaryComponent;

            private Local_Ads localAds;

            public void Update()
            {
                // Copies the stored time into nxtTime, which Click checks; before the first Update
                // nxtTime is 0, so Click passes its cooldown check.
                nxtTime = localAds.adCooldowns[cfg.GoodsId].NxtTime;
                if (binaryComponent.GetTime() >= nxtTime)
                {
                    adsBtnTex.text = "领取";
                }
                else
                {
                    adsBtnTex.text = binaryComponent.GetCountDown(nxtTime);
                }
            }

            private long nxtTime;

            private async ETVoid Click()
            {
                if (binaryComponent.GetTime() < nxtTime) return;
                // When VipAdsComponent.Check() passes, the reward is given without showing an ad:
                // GoodsId 18002002 calls ChangePlay_Dis(2000) and any other calls
                // JLAdsComponent.Add(GoodsId, 10). Otherwise the GoodsId is cast to AdsType and
                // handed to ShowAds.
                if (Game.Scene.GetComponent<VipAdsComponent>().Check())
                {
                    if (cfg.GoodsId == 18002002)
                    {
                        Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(2000);
                    }
                    else
                    {
                        Game.Scene.GetComponent<JLAdsComponent>().Add(cfg.GoodsId, 10);
                    }
                }
                else
                {
                    Game.Scene.GetComponent<JLAdsComponent>().ShowAds((AdsType) cfg.GoodsId);
                }
            }
        }

        private List<AdsItem> adsList;
    }
}
