/*
 * Stores strings in PlayerPrefs and provides clock and formatting helpers for the other local
 * components. Those components call Load in Awake to restore their saved text and Save to write it
 * back. The clock helpers give whole UTC seconds since 1970, the same value six hours ahead, and a
 * local calendar date packed into one int. Countdowns and elapsed times are formatted as hh:mm:ss.
 * Ids are built from the clock plus a counter, large numbers get K/W/KW/BN suffixes, and quality
 * levels map to letter grades.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ETModel;

namespace ETHotfix
{
    public class BinaryComponent : Component
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="name"></param>
        /// <param name="content"></param>
        public void Save(string name, string content)
        {
            PlayerPrefs.SetString(name, content);
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string Load(string name)
        {
            // PlayerPrefs returns the supplied default, null here, when the key is absent, so
            // callers test the result with IsNullOrEmpty.
            return PlayerPrefs.GetString(name, null);
        }

        public long GetTime()
        {
            DateTime time = DateTime.Now;
            time = time.ToUniversalTime();
            // A tick is 100 ns, so there are 10,000,000 ticks per second, and dividing the tick
            // gap from 1970-01-01 gives whole seconds. The remainder is truncated.
            return (time.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks) / 10000000;
        }

        /// <summary>
        /// 返回6小时后的时间
        /// </summary>
        /// <returns></returns>
        public long GetNextTime()
        {
            DateTime time = DateTime.Now;
            time = time.ToUniversalTime();
            // This is the GetTime value plus 21,600 seconds (6 * 60 * 60). LocalSkillComponent
            // uses it as the due date for a skill.
            return (time.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, 0).Ticks) / 10000000 + 6 * 60 * 60;
        }

        /// <summary>
        /// 取得倒计時
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public string GetCountDown(long time)
        {
            long curTime = GetTime();
            // When time is now or later, the remaining seconds are split into parts. For example,
            // 3725 seconds left gives 3725/3600 = 1 hour, 125/60 = 2 minutes and 125%60 = 5
            // seconds, which formats as "01:02:05". Hours are not wrapped at 24.
            if (curTime <= time)
            {
                long remaining = time - curTime;
                long hour = remaining / 3600;
                long minute = (remaining % 3600) / 60;
                long second = (remaining % 3600) % 60;
                return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
            }
            else
            {
                return "已到期";
            }
        }

        public string GetOnLine(long time)
        {
            long curTime = GetTime();
            // time is a seconds value in the GetTime scale. For example, an elapsed value of 7384
            // formats as "02:03:04".
            long elapsed = curTime - time;
            long hour = elapsed / 3600;
            long minute = (elapsed % 3600) / 60;
            long second = (elapsed % 3600) % 60;
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }

        /// <summary>
        /// 取得当前的日期
        /// </summary>
        /// <returns></returns>
        public int GetDate()
        {

            // Local calendar date packed as year*10000 + month*100 + day, so a later day always
            // compares greater. This uses local time, while GetTime uses UTC. The clock is read once,
            // so the three parts come from the same instant.
            System.DateTime date = System.DateTime.Now;
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        /// <summary>
        /// 取得唯一id
        /// </summary>
        /// <returns></returns>
        public long GetOnlyID()
        {
            // The result is the seconds times 100 plus a counter that starts at 1 and rises on
            // every call. For example, a time of 1700000000 on the first call gives 170000000001.
            // The counter lives only in this instance.
            return GetTime() * 100 + (count++);
        }

        /// <summary>
        /// Tiers: below 1000 the number is printed as is. Below 10,000 it is in thousands, so 2500
        /// gives "2.50K". Below 10^7 it is in units of 10^4, so 123456 gives "12.35W". Below 10^10
        /// it is in units of 10^7 with "KW", and anything larger is in units of 10^10 with four
        /// decimals. The float cast keeps about seven significant digits.
        /// </summary>
        public string GetNumber(long num)
        {
            //小于四位数
            if (num < 1000)
            {
                return num.ToString();
            }
            else if (num < 10000)
            {
                return string.Format("{0:F2}K", (float)num / 1000);
            }
            else if (num < 100000)
            {
                return string.Format("{0:F2}W", (float)num / 10000);
            }
            else if (num < 10000000)
            {
                return string.Format("{0:F2}W", (float)num / 10000);
            }
            else if (num < 100000000)
            {
                return string.Format("{0:F2}KW", (float)num / 10000000);
            }
            else if (num < 10000000000)
            {
                return string.Format("{0:F2}KW", (float)num / 10000000);
            }
            else
            {
                return string.Format("{0:F4}BN", (float)num / 10000000000);
            }
        }

        /// <summary>
        /// This uses the same units as GetNumber but has no K tier and shows more decimals. For
        /// example, 2500 gives "0.250W" and 123456 gives "12.346W".
        /// </summary>
        public string GetNumber2(long num)
        {
            //小于四位数
            if (num < 1000)
            {
                return num.ToString();
            }
            else if (num < 10000000)
            {
                return string.Format("{0:F3}W", (float)num / 10000);
            }
            else if (num < 10000000000)
            {
                return string.Format("{0:F4}KW", (float)num / 10000000);
            }
            else
            {
                return string.Format("{0:F6}BN", (float)num / 10000000000);
            }
        }

        public string GetSkillQua(int qua)
        {
            // qua is 1-based: 1 to 4 map to A, S, SS and SSS. Any other value throws
            // IndexOutOfRangeException.
            return qualityNames[qua - 1];
        }

        /// <summary>
        /// This is the per-call suffix for GetOnlyID. It starts at 1 and is never reset.
        /// </summary>
        private int count = 1;
        private string[] qualityNames = new string[4] { "A", "S", "SS", "SSS" };
    }
}
