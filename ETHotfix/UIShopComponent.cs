/*
 * Builds a shop panel from an existing GameObject, wiring one ShopItem per row under
 * ScrollView/Viewport/Content, and holds the shared reward tables. Each row's position in that
 * list becomes its index, and that index picks one of four tables in both Reward and BuyClick. A
 * row's Button either rolls the reward at once when VipAdsComponent.Check() passes or hands the
 * index to JLAdsComponent.ShowGift. Its Buy button spends 1888 diamonds on the same roll. Open and
 * Close only toggle the panel's active flag.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UIShopComponent
    {
        private GameObject gameObject;
        public UIShopComponent(GameObject game)
        {
            gameObject = game;
            // The prefab must contain this exact path, because the result is used straight away to
            // count the rows.
            var content = game.transform.Find("ScrollView/Viewport/Content");
            for (var i = 0; i < content.childCount; i++)
            {
                // The ShopItem is not stored here; its button listeners hold the only references
                // to it. Child order sets the index, so the first row uses table 0 and the fourth
                // uses table 3.
                new ShopItem(content.GetChild(i).gameObject, i);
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
            // One roll per call decides the tier for whichever table runs, and the item count is
            // rolled separately inside each case. An index other than 0 to 3 matches no case, so
            // nothing is granted or shown.
            int roll = RandomHelper.RandomNumber(0, 100);
            switch (index)
            {
                case 0:
                    // Table 0 gives the largest stack and the rarest top tier. A roll of 97 passes
                    // > 95 and grants item 18000003. A roll of 85 passes only > 80 and grants
                    // 18000002. A roll of 80 fails both strict tests and grants 18000001.
                    int amount = RandomHelper.RandomNumber(5, 8);
                    string stoneText = "";
                    if (roll > 95)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount, true);
                        stoneText = "高级强化石 * ";
                    }
                    else if (roll > 80)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount, true);
                        stoneText = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount, true);
                        stoneText = "低级强化石 * ";
                    }

                    // Runs after the grant, so the item is already in the bag when the reward
                    // text, the granted item's label followed by the rolled amount, is shown.
                    Game.EventSystem.Run("LoadUIReward", stoneText + amount);
                    break;

                case 1:
                    // Table 1 gives a smaller stack than table 0 but better odds. The top item
                    // needs a roll > 90 and the middle one > 60, so a roll of 75 grants 18000002.
                    int amount1 = RandomHelper.RandomNumber(3,5);
                    string stoneText1 = "";
                    if (roll > 90)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount1, true);
                        stoneText1 = "高级强化石 * ";
                    }
                    else if (roll > 60)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount1, true);
                        stoneText1 = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount1, true);
                        stoneText1 = "低级强化石 * ";
                    }

                    Game.EventSystem.Run("LoadUIReward", stoneText1 + amount1);
                    break;

                case 2:
                    // Table 2 grants the fewest items but has the best odds: > 85 for 18000003 and
                    // > 40 for 18000002, so a roll of 41 already gets the middle item.
                    int amount2 = RandomHelper.RandomNumber(1, 3);
                    string stoneText2 = "";
                    if (roll > 85)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount2, true);
                        stoneText2 = "高级强化石 * ";
                    }
                    else if (roll > 40)
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount2, true);
                        stoneText2 = "中级强化石 * ";
                    }
                    else
                    {
                        Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount2, true);
                        stoneText2 = "低级强化石 * ";
                    }

                    Game.EventSystem.Run("LoadUIReward", stoneText2 + amount2);
                    break;

                // The gear slot grants one item. GetRandomEq is asked for tier 3, 2 or 1 by
                // the roll, and the name shown comes from RoleEqCfg for the returned id.
                case 3:
                    int id = 0;
                    // A roll of 60 fails > 92 but passes > 52, so tier 2 is requested.
                    if (roll > 92)
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(3);
                    }
                    else if (roll > 52)
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(2);
                    }
                    else
                    {
                        id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(1);
                    }
                    // The id returned by GetRandomEq is looked up as a RoleEqCfg, and only its
                    // EqName is used, to build the text shown.
                    RoleEqCfg eqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), id) as RoleEqCfg;
                    Game.EventSystem.Run("LoadUIReward", eqCfg.EqName + " * 1");
                    break;

            }
        }

        class ShopItem
        {
            /// <summary>
            /// The shop row index, fixed at construction. It selects the reward table for both
            /// buttons of the row.
            /// </summary>
            private int index;
            private Button btn;
            public ShopItem(GameObject gameObject,int index)
            {
                this.index = index;
                btn = gameObject.transform.Find("Button").GetComponent<Button>();
                // Coroutine starts the async handler without awaiting it, so the click handler
                // returns at once.
                btn.onClick.Add(() =>
                {
                    BtnClick().Coroutine();
                });

                // Like Button above, Buy must be a direct child of the row with exactly this name.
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
                    Reward(index);
                    return;
                }
                Game.Scene.GetComponent<JLAdsComponent>().ShowGift(index).Coroutine();
            }

            /// <summary>
            /// This repeats the Reward tables exactly, so keep the thresholds, quantities and
            /// item ids matched in both places.
            /// </summary>
            private void BuyClick()
            {
                // Diamonds are read from the local player record, and the same component takes the
                // cost at the end.
                Local_PlayInfo local = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
                // The test is strict, so exactly 1888 diamonds is enough. With fewer, the dialog
                // shows and nothing is rolled or spent.
                if (local.DiamondsCount < 1888)
                {
                    Game.EventSystem.Run("ShowDig", "仙石数量不够！");
                    return;
                }
                    
                
                // The roll and the amount are drawn fresh here, independent of any earlier free
                // reward for the same row.
                int roll = RandomHelper.RandomNumber(0, 100);
                switch (index)
                {
                    case 0:
                        int amount = RandomHelper.RandomNumber(5, 8);
                        string stoneText = "";
                        if (roll > 95)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount, true);
                            stoneText = "高级强化石 * ";
                        }
                        else if (roll > 80)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount, true);
                            stoneText = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount, true);
                            stoneText = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", stoneText + amount);
                        break;

                    case 1:
                        int amount1 = RandomHelper.RandomNumber(3, 5);
                        string stoneText1 = "";
                        if (roll > 90)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount1, true);
                            stoneText1 = "高级强化石 * ";
                        }
                        else if (roll > 60)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount1, true);
                            stoneText1 = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount1, true);
                            stoneText1 = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", stoneText1 + amount1);
                        break;

                    case 2:
                        int amount2 = RandomHelper.RandomNumber(1, 3);
                        string stoneText2 = "";
                        if (roll > 85)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000003, amount2, true);
                            stoneText2 = "高级强化石 * ";
                        }
                        else if (roll > 40)
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000002, amount2, true);
                            stoneText2 = "中级强化石 * ";
                        }
                        else
                        {
                            Game.Scene.GetComponent<LocalUIBagComponent>().Add(Local_BagType.Goods, 18000001, amount2, true);
                            stoneText2 = "低级强化石 * ";
                        }

                        Game.EventSystem.Run("LoadUIReward", stoneText2 + amount2);
                        break;

                    case 3:
                        int id = 0;
                        if (roll > 92)
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(3);
                        }
                        else if (roll > 52)
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(2);
                        }
                        else
                        {
                            id = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(1);
                        }
                        RoleEqCfg eqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), id) as RoleEqCfg;
                        Game.EventSystem.Run("LoadUIReward", eqCfg.EqName + " * 1");
                        break;

                }

                // The cost is taken only after the reward has been granted and shown, by passing a
                // change of -1888 to ChangePlay_Dis.
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(-1888);
            }
        }

    }
}
