using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// The player's save record, dash-joined like the other local records, e.g.
    /// "1700000000000-16666-2000000-11000001-11000001-100000000-70000001-True-0-61000001-0".
    /// </summary>
    public class Local_PlayInfo
    {
        public string PlayerID { get; set; }

        /// <summary>
        /// 仙石
        /// </summary>
        public int DiamondsCount { get; set; }

        /// <summary>
        /// 灵石
        /// </summary>
        public long GoldCount { get; set; }

        public int CurBossID { get; set; }

        public int MaxBossID { get; set; }

        public long CurBossHP { get; set; }

        /// <summary>
        /// RoleLvCfg id.
        /// </summary>
        public int Lv { get; set; }

        /// <summary>
        /// True once the new-player gift is taken.
        /// </summary>
        public bool NewGift { get; set; }

        /// <summary>
        /// 修为
        /// </summary>
        public long XiuWei { get; set; }

        /// <summary>
        /// ZhanLiCfg id.
        /// </summary>
        public int ZhanLiLV { get; set; }

        public int AdsCount { get; set; }

        public Local_PlayInfo() { }

        public Local_PlayInfo(string content)
        {
            try
            {
                string[] strs = content.Split('-');
                PlayerID = strs[0];
                DiamondsCount = int.Parse(strs[1]);
                GoldCount = long.Parse(strs[2]);
                CurBossID = int.Parse(strs[3]);
                MaxBossID = int.Parse(strs[4]);
                CurBossHP = long.Parse(strs[5]);
                Lv = int.Parse(strs[6]);
                NewGift = string.Equals(strs[7], "True");
                XiuWei = long.Parse(strs[8]);
                ZhanLiLV = int.Parse(strs[9]);
                AdsCount = int.Parse(strs[10]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        /// <summary>
        /// The boss HP goes below zero on an overkill hit; it is written as 0 so that no minus sign
        /// splits the record.
        /// </summary>
        public override string ToString()
        {
            return PlayerID + "-" + DiamondsCount + "-" + GoldCount + "-" + CurBossID + "-" + MaxBossID + "-" + Math.Max(0, CurBossHP)
                    + "-" + Lv + "-" + NewGift.ToString() + "-" + XiuWei + "-" + ZhanLiLV + "-" + AdsCount;
        }
    }
}
