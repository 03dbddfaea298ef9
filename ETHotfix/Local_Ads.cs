/*
 * Holds three save records: boost item counts and ad cooldowns (Local_Ads, with each cooldown a
 * LocalAdsInfo) and boost times (LocalAdsDouble). Each record writes itself with ToString and
 * reads itself back with its string constructor. Inside an entry, fields are split by '-', entries
 * are split by ';', and Local_Ads puts '|' between its two sections. A parse error is logged, and
 * entries read before it are kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// When the ad button of one AdsCfg row can be claimed again, saved as "ID-NxtTime".
    /// </summary>
    public class LocalAdsInfo
    {
        /// <summary>
        /// AdsCfg.GoodsId.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Unix seconds.
        /// </summary>
        public long NxtTime { get; set; }

        public LocalAdsInfo() { }

        public LocalAdsInfo(string content)
        {
            try
            {
                // A negative NxtTime would be written as "ID--n". Its second part is empty, so
                // parsing it fails and NxtTime stays 0.
                string[] strs = content.Split('-');
                ID = int.Parse(strs[0]);
                NxtTime = long.Parse(strs[1]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return ID + "-" + NxtTime;
        }
    }

    /// <summary>
    /// Boost items held (goods id to count) and the ad rows' cooldowns, saved as
    /// "id-count;id-count|ID-NxtTime;ID-NxtTime", e.g. "18001001-12|18001001-1700000300;18002002-0".
    /// </summary>
    public class Local_Ads
    {
        public Dictionary<int, int> itemCounts = new Dictionary<int, int>();

        public Dictionary<int, LocalAdsInfo> adCooldowns = new Dictionary<int, LocalAdsInfo>();

        public Local_Ads() { }

        public Local_Ads(string content)
        {
            try
            {
                string[] parts = content.Split('|');
                // RemoveEmptyEntries makes an empty section give no entries instead of a parse
                // error, so "|" reads back as an empty record.
                foreach (string str in parts[0].Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] strs = str.Split('-');
                    itemCounts.Add(int.Parse(strs[0]), int.Parse(strs[1]));
                }
                // A string with no '|' throws here, after itemCounts is filled, so the cooldowns
                // stay empty.
                foreach (string str in parts[1].Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    LocalAdsInfo info = new LocalAdsInfo(str);
                    // LocalAdsInfo catches its own parse errors, so a bad entry is added with the
                    // fields read so far. A repeated ID makes Add throw and ends the loop.
                    adCooldowns.Add(info.ID, info);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            List<string> strs = new List<string>();
            foreach (KeyValuePair<int, int> item in itemCounts)
            {
                strs.Add(item.Key + "-" + item.Value);
            }
            // For example, {18001001:12} with no cooldowns gives "18001001-12|".
            return string.Join(";", strs) + "|" + string.Join(";", adCooldowns.Values);
        }
    }

    /// <summary>
    /// Boost times by id, saved as "id-value;id-value": an end time in unix seconds, or for the
    /// offline allowance (18001005) a number of seconds.
    /// </summary>
    public class LocalAdsDouble
    {
        public Dictionary<int, long> times = new Dictionary<int, long>();

        public LocalAdsDouble() { }

        public LocalAdsDouble(string content)
        {
            try
            {
                foreach (string str in content.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] strs = str.Split('-');
                    // A repeated id makes Add throw and ends the parse, and the entries before it
                    // stay.
                    times.Add(int.Parse(strs[0]), long.Parse(strs[1]));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            List<string> strs = new List<string>();
            foreach (KeyValuePair<int, long> time in times)
            {
                strs.Add(time.Key + "-" + time.Value);
            }
            return string.Join(";", strs);
        }
    }
}
