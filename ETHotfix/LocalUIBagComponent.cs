/*
 * Manages the inventory, a Local_BagInfo keyed by unique id, and the worn equipment, a
 * Local_WearInfo keyed by EqType. Awake loads both from BinaryComponent, and Update writes both
 * back every frame. The add, remove, strengthen, wear and take-off methods edit these
 * dictionaries, put the bag info on bagsQue and raise UI events. Wearing or taking off equipment
 * reruns UpdateAtt, which totals the crit, cooldown and attack bonuses of worn items into attDic.
 * Get(AttType) combines the attack total with the player's level and fight configs. Init sorts
 * equipment config ids into quality pools that GetRandomEq draws from.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class LocalUIBagComponentAwakeSystem : AwakeSystem<LocalUIBagComponent>
    {
        public override void Awake(LocalUIBagComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class LocalUIBagComponentUpdateSystem : UpdateSystem<LocalUIBagComponent>
    {
        public override void Update(LocalUIBagComponent self)
        {
            self.Update();
        }
    }
    public class LocalUIBagComponent : Component
    {
        private BinaryComponent component;
        private Local_BagInfo LocalInfo;
        private Local_WearInfo Localwears;
        private Queue<Local_BagInfo> bagsQue;
        /// <summary>
        /// Get(Local_BagType) reuses this dictionary, so the next call overwrites what an earlier
        /// call returned.
        /// </summary>
        private Dictionary<long, Local_Bag> temp = new Dictionary<long, Local_Bag>();
        private Dictionary<AttType, float> attDic;
        private Dictionary<int, List<int>> pzBagDic;
        public void Awake()
        {
            this.component = Game.Scene.GetComponent<BinaryComponent>();
            bagsQue = new Queue<Local_BagInfo>();
            Dictionary<long, Local_Bag> bags = new Dictionary<long, Local_Bag>();
            string bagContent = component.Load(typeof(Local_BagInfo).FullName);
            if (string.IsNullOrEmpty(bagContent))
            {
                LocalInfo = new Local_BagInfo();
            }
            else
            {
                LocalInfo = new Local_BagInfo(bagContent);
            }
            string wearContent = component.Load(typeof(Local_WearInfo).FullName);
            if (string.IsNullOrEmpty(wearContent))
            {
                Localwears = new Local_WearInfo();
            }
            else
            {
                Localwears = new Local_WearInfo(wearContent);
            }

            // All three keys are added up front so UpdateAtt and Get can index attDic directly.
            attDic = new Dictionary<AttType, float>();
            attDic.Add(AttType.BJ, 0);
            attDic.Add(AttType.CD, 0);
            attDic.Add(AttType.Atk, 0);
            //初始化配置
            Init();
            UpdateAtt();
        }

        //初始化
        public void Init()
        {
            // Ids go into pools 1 to 3 by quality. Quality below 3 goes to pool 1, quality 3 or 4
            // to pool 2, and quality above 3 to pool 3, so quality 4 lands in both pool 2 and pool
            // 3. Dictionary keys are created from quality values in the order they are met.
            pzBagDic = new Dictionary<int, List<int>>();
            //读取配置
            IConfig[] eqcfgs = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(RoleEqCfg));
            RoleEqCfg cfg;
            for (int i = 0; i < eqcfgs.Length; i++)
            {
                cfg = eqcfgs[i] as RoleEqCfg;
                if (!pzBagDic.ContainsKey(cfg.Quality))
                {
                    pzBagDic.Add(cfg.Quality, new List<int>());
                }
                if (cfg.Quality < 3)
                {
                    pzBagDic[1].Add(cfg.Id);
                }
                if (cfg.Quality == 3 || cfg.Quality == 4)
                {
                    pzBagDic[2].Add(cfg.Id);
                }
                if (cfg.Quality > 3)
                {
                    pzBagDic[3].Add(cfg.Id);
                }
            }
        }

        //装备品质
        public int GetRandomEq(int pool)
        {
            // pool selects one of the pools. The drawn id is added to the bag and also returned.
            List<int> lst = pzBagDic[pool];
            int pick = RandomHelper.RandomNumber(0, lst.Count);
            Add(Local_BagType.Eq, lst[pick]);
            return lst[pick];
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            base.Dispose();
            // Entries still waiting on the queue are discarded.
            bagsQue.Clear();
        }

        public Local_BagInfo Get()
        {
            return LocalInfo;
        }

        /// <summary>
        /// 挂载的装备
        /// </summary>
        /// <returns></returns>
        public Local_WearInfo GetWears()
        {
            return Localwears;
        }

        public Local_Bag Get(long id)
        {
            // Returns null when the id is absent. A worn item is also absent, because WearEq moves
            // it out of the bag.
            if (LocalInfo.bags.ContainsKey(id))
            {
                return LocalInfo.bags[id];
            }
            return null;
        }

        public float Get(AttType attType)
        {
            if (AttType.Atk == attType)
            {
                int lv = Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv;
                RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), lv) as RoleLvCfg;
                // Attack is the worn-item attack plus the ZhanLi attack, scaled by (1000 + level
                // Atk) / 1000 and truncated. For example, worn 200, fight 800 and level Atk 150
                // give 1000 * 1150 / 1000 = 1150. Other types return the stored totals.
                float result = (attDic[attType] + Game.Scene.GetComponent<LocalPlayerComponent>().GetFight()) * (1000 + cfg.Atk) / 1000f;
                return (int)result;
            }
            else
            {
                return attDic[attType];
            }
        }

        public Dictionary<long, Local_Bag> GetAll()
        {
            return LocalInfo.bags;
        }

        public Dictionary<long, Local_Bag> Get(Local_BagType type)
        {
            temp.Clear();
            foreach (var item in LocalInfo.bags.Values)
            {
                if (item.Type == type)
                {
                    temp.Add(item.OnlyID, item);
                }
            }
            return temp;
        }

        public void Update()
        {
            // Both full records are rewritten every frame.
            component.Save(typeof(Local_BagInfo).FullName, LocalInfo.ToString());
            component.Save(typeof(Local_WearInfo).FullName, Localwears.ToString());
        }

        /// <summary>
        /// Eq and Gift items each get a fresh GetOnlyID key, so identical items stay separate, and
        /// Eq starts at Atar 1 with its slot type taken from config. Goods use goodsId as the key,
        /// so repeats stack by count. With flag false, "UpdateBagGoods" is not raised.
        /// </summary>
        public void Add(Local_BagType type, int goodsId, int count = 1, bool flag = true)
        {
            Local_Bag local = new Local_Bag();
            local.Type = type;
            local.ID = goodsId;
            switch (type)
            {
                case Local_BagType.Eq:
                    local.OnlyID = component.GetOnlyID();
                    local.Atar = 1;
                    //装备类型
                    RoleEqCfg roleCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), goodsId) as RoleEqCfg;
                    local.eqType = (EqType)roleCfg.EqType;
                    break;
                case Local_BagType.Gift:
                    local.OnlyID = component.GetOnlyID();
                    break;
                case Local_BagType.Goods:
                    //叠加的
                    if (LocalInfo.bags.ContainsKey(goodsId))
                    {
                        // An existing stack grows by count, and the method returns before any new
                        // entry is made.
                        LocalInfo.bags[goodsId].Count += count;
                        bagsQue.Enqueue(LocalInfo);
                        if (flag) Game.EventSystem.Run("UpdateBagGoods");
                        return;
                    }
                    local.OnlyID = goodsId;
                    local.Count = count;
                    break;
            }
            // Dictionary.Add throws on a key already present, so Eq and Gift depend on GetOnlyID
            // returning a new value.
            LocalInfo.bags.Add(local.OnlyID, local);
            bagsQue.Enqueue(LocalInfo);
            if (flag) Game.EventSystem.Run("UpdateBagGoods");
        }

        public void Remove(Local_BagType type, long onlyId, int count = 1)
        {
            Local_Bag local = new Local_Bag();
            switch (type)
            {
                // For Eq and Gift the whole entry is removed and count is ignored. An absent id
                // changes nothing.
                case Local_BagType.Eq:
                    if (LocalInfo.bags.ContainsKey(onlyId))
                    {
                        LocalInfo.bags.Remove(onlyId);
                        bagsQue.Enqueue(LocalInfo);
                    }
                    break;
                case Local_BagType.Gift:
                    if (LocalInfo.bags.ContainsKey(onlyId))
                    {
                        LocalInfo.bags.Remove(onlyId);
                        bagsQue.Enqueue(LocalInfo);
                    }
                    break;
                case Local_BagType.Goods:
                    if (LocalInfo.bags.ContainsKey(onlyId))
                    {
                        // A stack of 5 minus 2 leaves 3. Removing 5 or more deletes the entry.
                        if (LocalInfo.bags[onlyId].Count > count)
                        {
                            LocalInfo.bags[onlyId].Count -= count;
                        }
                        else
                        {
                            LocalInfo.bags.Remove(onlyId);
                        }
                        bagsQue.Enqueue(LocalInfo);
                    }
                    break;
            }
        }
        public void StrenEq(long onlyId)
        {
            // An unknown id, or an item already at the cap, is left unchanged with no event.
            if (LocalInfo.bags.ContainsKey(onlyId))
            {
                // Strengthening stops at EqMaxLv (50).
                if (LocalInfo.bags[onlyId].Atar < EqMaxLv)
                {
                    LocalInfo.bags[onlyId].Atar++;
                    bagsQue.Enqueue(LocalInfo);
                    Game.EventSystem.Run("UpdateBagGoods");
                }
            }
        }

        public bool Check(EqType type)
        {
            // True when the slot for that type is occupied.
            return Localwears.wearEqs.ContainsKey(type);
        }

        public void Sell(Local_Bag bag, long price, int count = 1)
        {
            // price is the total credited, not a per-unit amount, and "UpdateWearEq" fires even
            // for non-equipment.
            Remove(bag.Type, bag.OnlyID, count);
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(price);
            Game.EventSystem.Run("UpdateWearEq");
        }

        public bool Check(long onlyID)
        {
            // Searches the worn items for the given unique id and returns true on the first match.
            foreach (var item in Localwears.wearEqs.Values)
            {
                if (item.OnlyID == onlyID)
                {
                    return true;
                }
            }
            return false;
        }

        public void WearEq(EqType type, Local_Bag bag)
        {
            // A filled slot is left unchanged, so the current item must be taken off first. The
            // item moves out of the bag, so it is held in one dictionary at a time.
            if (!Check(type))
            {
                Localwears.wearEqs.Add(type, bag);
                LocalInfo.bags.Remove(bag.OnlyID);
                bagsQue.Enqueue(LocalInfo);
                UpdateAtt();
                Game.EventSystem.Run("UpdateWearEq");
            }
        }

        public void TakeOff(EqType type)
        {
            if (Check(type))
            {
                //脱下
                Local_Bag bag = Localwears.wearEqs[type];
                Localwears.wearEqs.Remove(type);
                // The item returns to the bag under its own unique id. Dictionary.Add throws if
                // that key is already present.
                LocalInfo.bags.Add(bag.OnlyID, bag);
                bagsQue.Enqueue(LocalInfo);
                UpdateAtt();
                Game.EventSystem.Run("UpdateWearEq");
            }
        }

        public void Receive(Local_Bag bag)
        {
        }

        private void UpdateAtt()
        {
            // The totals are zeroed and then rebuilt from every worn item.
            attDic[AttType.BJ] = 0;
            attDic[AttType.CD] = 0;
            attDic[AttType.Atk] = 0;
            foreach (var item in Localwears.wearEqs.Values)
            {
                RoleEqCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqCfg), item.ID) as RoleEqCfg;
                // The growth key combines quality and strengthening level. For example, quality 2
                // at Atar 7 gives 2007.
                int rid = cfg.Quality * 1000 + item.Atar;
                RoleEqExpCfg ecfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleEqExpCfg), rid) as RoleEqExpCfg;
                // AttType 1 adds Act as is, while types 2 and 3 are stored in tenths. For example,
                // a Baoji of 55 adds 5.5.
                if (cfg.AttType == 1)
                {
                    attDic[AttType.Atk] += ecfg.Act;
                }
                if (cfg.AttType == 2)
                {
                    attDic[AttType.BJ] += (ecfg.Baoji / 10f);
                }
                if (cfg.AttType == 3)
                {
                    attDic[AttType.CD] += (ecfg.CD / 10f);
                }
            }
        }
        /// <summary>
        /// Upper bound for Atar in StrenEq.
        /// </summary>
        private const int EqMaxLv = 50;

    }
}
