/*
 * These are small local save records, each turned into and out of one '-'-joined string. The
 * string constructor splits and parses the fields in order, and ToString writes them back in the
 * same order, so the two stay in step. A parse failure is logged together with the offending text
 * instead of being thrown, and any field not yet reached keeps its default value.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    public class LocalAudiosInfo
    {
        /// <summary>
        /// 背景音
        /// </summary>
        public int BgVolume { get; set; }

        public int EffectsVolume { get; set; }
        public LocalAudiosInfo() { }
        /// <summary>
        /// For example, "60-30" gives BgVolume 60 and EffectsVolume 30, and ToString rebuilds
        /// "60-30".
        /// </summary>
        public LocalAudiosInfo(string content)
        {
            try
            {
                string[] strs = content.Split('-');
                BgVolume = int.Parse(strs[0]);
                EffectsVolume = int.Parse(strs[1]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return BgVolume + "-" + EffectsVolume;
        }

    }


    public class LocalDay7Info
    {


        public int LstTime { get; set; }

        public int DayCount { get; set; }

        public bool isReceive { get; set; }
        public LocalDay7Info() { }
        public LocalDay7Info(string content)
        {
            try
            {
                string[] strs = content.Split('-');
                LstTime = int.Parse(strs[0]);
                DayCount = int.Parse(strs[1]);
                // This is an exact, case-sensitive match against "True", which is what
                // bool.ToString writes. A saved true therefore round-trips, and any other text
                // reads as false.
                isReceive = string.Equals(strs[2],"True");
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return LstTime + "-" + DayCount+"-"+ isReceive.ToString();
        }

    }

    public class LocalRecruitInfo
    {
        public int Date { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// 招募时间
        /// </summary>
        public long NextTime { get; set; }
        public LocalRecruitInfo() { }
        /// <summary>
        /// Same layout as the other records, except that the third field is parsed as long, so it
        /// may exceed the int range used by the first two.
        /// </summary>
        public LocalRecruitInfo(string content)
        {
            try
            {
                string[] strs = content.Split('-');
                Date = int.Parse(strs[0]);
                Count = int.Parse(strs[1]);
                NextTime = long.Parse(strs[2]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return Date + "-" + Count + "-" + NextTime;
        }

    }






}
