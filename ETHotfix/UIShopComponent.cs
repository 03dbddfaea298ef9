using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Shop panel. Each child under Content becomes a ShopItem, and its sibling index picks its
    /// reward table, so reordering the children changes what each button gives.
    /// </summary>
    public class UIShopComponent
    {
        private GameObject gameObject;
        public UIShopComponent(GameObject game)
        {
            gameObject = game;
            var trans = game.transform.Find("ScrollView/Viewport/Content");
            for (var i = 0; i < trans.childCount; i++)
            {
                // The instance isn't stored anywhere; the button listeners it registers keep it
                // alive.
                new ShopItem(trans.GetChild(i).gameObject, i);
            }

            // The panel starts hidden until Open is called.
            game.SetActive(false);
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Rolls and grants the reward table of shop row index and shows it in UIReward. ShopItem's
        /// VIP branch uses it, and JLAdsComponent.ShowGift after an ad.
        /// </summary>
        public static void Reward(int index)
        {
            // One roll decides the tier in every case. Thresholds are tested from the
            // highest down and the first match wins, so swapping the order would let the
            // lower test swallow the higher band.
            int ram = RandomHelper.RandomNumber(0, 100);
            // A row with index 4 or more matches no case and gets nothing.
            switch (index)
            {
                // Cases 0 to 2 grant a random quantity of one of three stones. Later cases
                // give smaller quantities but lower thresholds: 95/80, then 90/60, then
                // 85/40.
                case 0:
                    int a = RandomHelper.RandomNumber(5, 8);
                    string str = "";
                    if (ram > 95)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a, true);
                        str = "高级强化石 * ";
                    }
                    else if (ram > 80)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a, true);
                        str = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a, true);
                        str = "低级强化石 * ";
                    }

                    Game.EventSystem.Run("LoadUIReward", str + a);
                    break;

                case 1:
                    int a1 = RandomHelper.RandomNumber(3,5);
                    string str1 = "";
                    if (ram > 90)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a1, true);
                        str1 = "高级强化石 * ";
                    }
                    else if (ram > 60)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a1, true);
                        str1 = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a1, true);
                        str1 = "低级强化石 * ";
                    }

                    Game.EventSystem.Run("LoadUIReward", str1 + a1);
                    break;

                case 2:
                    int a2 = RandomHelper.RandomNumber(1, 3);
                    string str2 = "";
                    if (ram > 85)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a2, true);
                        str2 = "高级强化石 * ";
                    }
                    else if (ram > 40)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a2, true);
                        str2 = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a2, true);
                        str2 = "低级强化石 * ";
                    }

                    Game.EventSystem.Run("LoadUIReward", str2 + a2);
                    break;

                // The gear slot grants one item. GetEqRam is asked for tier 3, 2 or 1 by
                // the roll, and the name shown comes from RoleEqCfg for the returned id.
                case 3:
                    int id = 0;
                    if (ram > 92)
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(3);
                    }
                    else if (ram > 52)
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(2);
                    }
                    else
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(1);
                    }
                    RoleEqCfg en = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), id) as RoleEqCfg;
                    Game.EventSystem.Run("LoadUIReward", en.EqName + " * 1");
                    break;

            }
        }

        /// <summary>
        /// One shop row. "Button" grants a reward through the ad path, and "Buy" grants the same
        /// table for 1888 premium currency.
        /// </summary>
        class ShopItem
        {
            private int count;
            private Button btn;
            public ShopItem(GameObject gameObject,int count)
            {
                this.count = count;
                btn = gameObject.transform.Find("Button").GetComponent<Button>();
                btn.onClick.Add(() =>
                {
                    BtnClick().Coroutine();
                });

                Button buy = gameObject.transform.Find("Buy").GetComponent<Button>();
                buy.onClick.Add(BuyClick);
            }

            private async ETVoid BtnClick()
            {
                // When VipAdsComponent.Check() passes, the reward is rolled and granted here
                // directly through Reward. Otherwise the slot index goes to JLAdsComponent.ShowGift
                // and this method grants nothing.
                if (Game.Scene.GetComponent<VipAdsComponent>().Check())
                {
                    Reward(count);
                    // Returning here keeps the ad path from also running after a direct grant.
                    return;
                }
                Game.Scene.GetComponent<JLAdsComponent>().ShowGift(count).Coroutine();
            }

            /// <summary>
            /// This repeats the Reward tables exactly, so keep the thresholds, quantities and
            /// item ids matched in both places.
            /// </summary>
            private void BuyClick()
            {
                Local_PlayInfo local = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
                // The price 1888 appears here and in the deduction below; change both together.
                if (local.DiamondsCount < 1888)
                {
                    Game.EventSystem.Run("ShowDig", "仙石数量不够！");
                    return;
                }
                    
                
                int ram = RandomHelper.RandomNumber(0, 100);
                switch (count)
                {
                    case 0:
                        int a = RandomHelper.RandomNumber(5, 8);
                        string str = "";
                        if (ram > 95)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a, true);
                            str = "高级强化石 * ";
                        }
                        else if (ram > 80)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a, true);
                            str = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a, true);
                            str = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", str + a);
                        break;

                    case 1:
                        int a1 = RandomHelper.RandomNumber(3, 5);
                        string str1 = "";
                        if (ram > 90)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a1, true);
                            str1 = "高级强化石 * ";
                        }
                        else if (ram > 60)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a1, true);
                            str1 = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a1, true);
                            str1 = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", str1 + a1);
                        break;

                    case 2:
                        int a2 = RandomHelper.RandomNumber(1, 3);
                        string str2 = "";
                        if (ram > 85)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, a2, true);
                            str2 = "高级强化石 * ";
                        }
                        else if (ram > 40)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, a2, true);
                            str2 = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, a2, true);
                            str2 = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", str2 + a2);
                        break;

                    case 3:
                        int id = 0;
                        if (ram > 92)
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(3);
                        }
                        else if (ram > 52)
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(2);
                        }
                        else
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(1);
                        }
                        RoleEqCfg en = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), id) as RoleEqCfg;
                        Game.EventSystem.Run("LoadUIReward", en.EqName + " * 1");
                        break;

                }

                // Currency is taken only after the reward has been granted, and only when the
                // balance check above passed.
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(-1888);
            }
        }

    }
}
