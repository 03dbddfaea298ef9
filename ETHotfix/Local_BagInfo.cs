using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// One bag or worn item, saved as "OnlyID-ID-Type-Atar-Count-eqType" with the enums as ints,
    /// e.g. "170000000001-13030004-1-3-0-3".
    /// </summary>
    public class Local_Bag
    {
        public Local_BagType Type { get; set; }

        /// <summary>
        /// Config id: RoleEqCfg, GoodsCfg or GiftCfg by Type.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Bag key; a goods stack uses its goods id.
        /// </summary>
        public long OnlyID { get; set; }

        /// <summary>
        /// Stars of a piece of equipment.
        /// </summary>
        public int Atar { get; set; }

        /// <summary>
        /// Stack size of goods.
        /// </summary>
        public int Count { get; set; }

        public EqType eqType { get; set; }

        public Local_Bag() { }

        public Local_Bag(string content)
        {
            try
            {
                string[] strs = content.Split('-');
                OnlyID = long.Parse(strs[0]);
                ID = int.Parse(strs[1]);
                Type = (Local_BagType)int.Parse(strs[2]);
                Atar = int.Parse(strs[3]);
                Count = int.Parse(strs[4]);
                eqType = (EqType)int.Parse(strs[5]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return OnlyID + "-" + ID + "-" + (int)Type + "-" + Atar + "-" + Count + "-" + (int)eqType;
        }
    }

    /// <summary>
    /// Bag items by OnlyID, saved as the items joined by ';'.
    /// </summary>
    public class Local_BagInfo
    {
        public Dictionary<long, Local_Bag> bags = new Dictionary<long, Local_Bag>();

        public Local_BagInfo() { }

        public Local_BagInfo(string content)
        {
            try
            {
                foreach (string str in content.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    Local_Bag bag = new Local_Bag(str);
                    bags.Add(bag.OnlyID, bag);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return string.Join(";", bags.Values);
        }
    }

    /// <summary>
    /// Worn items by slot, saved as the items joined by ';'; the slot is read back from eqType.
    /// </summary>
    public class Local_WearInfo
    {
        public Dictionary<EqType, Local_Bag> wearEqs = new Dictionary<EqType, Local_Bag>();

        public Local_WearInfo() { }

        public Local_WearInfo(string content)
        {
            try
            {
                foreach (string str in content.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    Local_Bag bag = new Local_Bag(str);
                    wearEqs.Add(bag.eqType, bag);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return string.Join(";", wearEqs.Values);
        }
    }
}
