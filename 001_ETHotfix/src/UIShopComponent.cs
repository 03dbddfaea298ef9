using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Shop panel, built as a plain class rather than an ET component. Content must have at least
    /// three children, one per ShopItem. The panel starts hidden.
    /// </summary>
    public class UIShopComponent
    {
        GameObject gameObject;
        public UIShopComponent(GameObject game)
        {
            gameObject = game;

            var trans = game.transform.Find("ScrollView/Viewport/Content");
            for (int i = 0; i < 3; i++)
            {
                new ShopItem(trans.GetChild(i).gameObject, i);
            }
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
        class ShopItem
        {
            /// <summary>
            /// count is the item's index, 0 to 2, and it selects both the price and the tier
            /// mapping.
            /// </summary>
            int count;
            Button btn;
            public ShopItem(GameObject gameObject,int count)
            {
                this.count = count;

                btn = gameObject.transform.Find("Button").GetComponent<Button>();
                btn.onClick.Add(()=> { BtnClick().Coroutine(); });

                Button buyBtn = gameObject.transform.Find("Buy").GetComponent<Button>();
                buyBtn.onClick.Add(BuyClick);
            }
          
            private async ETVoid BtnClick()
            {
                 Game.Scene.GetComponent<JLAdsComponent>().ShowGift().Coroutine();
            }
            void BuyClick()
            {
                Local_PlayInfo local = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
                // The roll is split at 90 and 40. Above 90 is the first band, 41 to 90 the second,
                // and the rest the third.
                int ranm = RandomHelper.RandomNumber(0,100);
                int itemID = 0;
                int money = 0;
                // Each index maps the three bands to different GetEqRam arguments. From high roll
                // to low: index 0 gives 3, 2, 1; index 1 gives 3, 1, 2; index 2 gives 1, 2, 3.
                // Prices are kept negative so they can be passed directly to ChangePlay_Dis. Any
                // other index leaves itemID and money at 0.
                switch (count)
                {
                    case 0:
                        if (ranm > 90)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(3);
                        }
                        else if (ranm > 40)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(2);
                        }
                        else
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(1);
                        }
                        money = -2888;

                        break;
                    case 1:
                        if (ranm > 90)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(3);
                        }
                        else if (ranm > 40)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(1);
                        }
                        else
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(2);
                        }
                        money = -5888;

                        break;
                    case 2:
                        if (ranm > 90)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(1);
                        }
                        else if (ranm > 40)
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(2);
                        }
                        else
                        {
                            itemID = Game.Scene.GetComponent<LocalUIBagComponent>().GetEqRam(3);
                        }
                        money= -18888;
                        break;
                }
                // Negating money gives the required balance. For example, index 1 needs at least
                // 5888 diamonds.
                if (local.DiamondsCount < money * -1)
                {
                    Game.EventSystem.Run<string>("ShowDig", "仙石数量不够！");
                    return;
                }
                // The item is rolled before the balance check. The reward text is shown before the
                // currency is deducted.
                RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), itemID) as RoleEqCfg;
                Game.EventSystem.Run<string>("LoadUIReward", "获得 "+cfg.EqName);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(money);
            }
        }
    }
}
