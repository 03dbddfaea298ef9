/*
 * Converts breakthrough-material counts between the saved text and a map. For example, "5-2;7-1"
 * reads as {5:2, 7:1} and writes back as the same text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// Breakthrough materials (HeChengCfg id to count), saved as "id-count;id-count" like TuPoCfg.Ids.
    /// </summary>
    public class Local_XiuWei
    {
        public Dictionary<int, int> goods = new Dictionary<int, int>();

        public Local_XiuWei() { }

        public Local_XiuWei(string content)
        {
            try
            {
                foreach (string str in content.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] strs = str.Split('-');
                    // A repeated id, or an entry without a count, throws. The catch logs it and
                    // keeps only the pairs read before it.
                    goods.Add(int.Parse(strs[0]), int.Parse(strs[1]));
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
            foreach (KeyValuePair<int, int> pair in goods)
            {
                strs.Add(pair.Key + "-" + pair.Value);
            }
            return string.Join(";", strs);
        }
    }
}
