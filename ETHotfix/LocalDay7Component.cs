/*
 * Tracks a once-per-day login reward in a LocalDay7Info, saved through BinaryComponent under the
 * type's full name. Awake loads that record or creates it. Update reopens the claim once the
 * packed local date passes LstTime, and Check tells whether a claim is open now. Receive records
 * the claim, saves it, and grants the Day7Login rewards for the new day count. Rewards go into the
 * bag, gold and currency components, with a "ShowDig" message for each.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class LocalDay7ComponentAwakeSystem : AwakeSystem<LocalDay7Component>
    {
        public override void Awake(LocalDay7Component self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class LocalDay7ComponentUpdateSystem : UpdateSystem<LocalDay7Component>
    {
        public override void Update(LocalDay7Component self)
        {
            self.Update();
        }
    }

    public class LocalDay7Component : Component
    {
        private BinaryComponent component;
        private LocalDay7Info LocalDay7Info;

        /// <summary>
        /// 构造函数
        /// </summary>
        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string tempstr = component.Load(typeof(LocalDay7Info).FullName);
            if (string.IsNullOrEmpty(tempstr))
            {
                LocalDay7Info = new LocalDay7Info();
                // LstTime starts one below today's packed date, so Check returns true on the first
                // run. On the 1st of a month this gives a day part of 0, which still compares
                // lower than today.
                LocalDay7Info.LstTime = component.GetDate() - 1;
                LocalDay7Info.DayCount = 0;
                LocalDay7Info.isReceive = false;
                component.Save(typeof(LocalDay7Info).FullName, LocalDay7Info.ToString());
            }
            else
            {
                LocalDay7Info = new LocalDay7Info(tempstr);
            }
        }
        public void Update()
        {
            // Nothing needs resetting until a claim has been recorded. After that, the flag is
            // cleared and saved as soon as the packed date rises above the day of that claim.
            if (!LocalDay7Info.isReceive) return;
            //刷新
            if (component.GetDate() > LocalDay7Info.LstTime)
            {
                LocalDay7Info.isReceive = false;
                component.Save(typeof(LocalDay7Info).FullName, LocalDay7Info.ToString());
            }
        }

        public LocalDay7Info Get()
        {
            return LocalDay7Info;
        }
        public void Receive()
        {
            // DayCount rises before the config lookup, so the first claim reads key 91001001 and
            // the third reads 91001003.
            LocalDay7Info.DayCount++;
            LocalDay7Info.isReceive = true;
            //切换时间
            LocalDay7Info.LstTime = component.GetDate();
            component.Save(typeof(LocalDay7Info).FullName, LocalDay7Info.ToString());
            //领奖
            int baseId = 91001000;
            Day7Login cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(Day7Login), baseId + LocalDay7Info.DayCount) as Day7Login;
            LocalUIBagComponent bag = Game.Scene.GetComponent<LocalUIBagComponent>();
            //通知弹框
            if (!string.Equals(cfg.GetEqs, "0"))
            {
                string[] eqIds = cfg.GetEqs.Split(';');
                for (int i = 0; i < eqIds.Length; i++)
                {
                    bag.Add(Local_BagType.Eq, int.Parse(eqIds[i]));
                    RoleEqCfg eqCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), int.Parse(eqIds[i])) as RoleEqCfg;
                    string message = string.Format("获得 <color=red>{0} * {1}</color>", eqCfg.EqName, 1);
                    Game.EventSystem.Run("ShowDig", message);
                }
            }
            if (!string.Equals(cfg.GetGoods, "0"))
            {
                string[] goodsEntries = cfg.GetGoods.Split(';');
                for (int i = 0; i < goodsEntries.Length; i++)
                {
                    // Each goods entry has the form "id-count". The id and count go to the bag,
                    // and the count text is shown in the message.
                    string[] idAndCount = goodsEntries[i].Split('-');
                    bag.Add(Local_BagType.Goods, int.Parse(idAndCount[0]), int.Parse(idAndCount[1]));
                    GoodsCfg goodsCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(GoodsCfg), int.Parse(idAndCount[0])) as GoodsCfg;
                    string message = string.Format("获得 <color=red>{0} * {1}</color>", goodsCfg.Name, idAndCount[1]);
                    Game.EventSystem.Run("ShowDig", message);
                }
            }
            // Gold and the second currency are credited only when the configured amount is above
            // zero. The LocalPlayerComponent methods also raise their own update events.
            if (cfg.GetGlod > 0)
            {
                string message = string.Format("获得灵石 *<color=red>{0}</color>", cfg.GetGlod);
                Game.EventSystem.Run("ShowDig", message);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(cfg.GetGlod);
            }
            if (cfg.GetDos > 0)
            {
                string message = string.Format("获得仙石 *<color=red>{0}</color>", cfg.GetDos);
                Game.EventSystem.Run("ShowDig", message);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Dis(cfg.GetDos);
            }
            Game.EventSystem.Run("UpdateDay7Item");
        }
        
        /// <summary>
        /// If the last claim date is not today, a claim is open. If it is today, the claim is open
        /// only while isReceive is false, which Receive sets to true.
        /// </summary>
        public bool Check()
        {
            if (LocalDay7Info.LstTime == component.GetDate())
            {
                return !LocalDay7Info.isReceive;
            }
            return true;
        }
    }
}
