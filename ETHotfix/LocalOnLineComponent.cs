/*
 * Tracks six daily claim flags and two timestamps, persisted through BinaryComponent as one
 * dash-separated string. Awake loads the record, clears the flags when GetDate has changed, stamps
 * StartTime and saves. Set and Level save immediately after each change. Check reports whether any
 * flag is still unset; Set raises UpdateActivity once none are. ShowLevel combines a value from
 * DoubleComponent with the time since EndTime.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// ToString and the string constructor are inverses. For example,
    /// "5-True-False-False-False-False-False-100-90" holds CurDay, Flag1 to Flag6, StartTime and
    /// EndTime in that order.
    /// </summary>
    class LocalOnLine
    {
        public long CurDay { get; set; }

        public bool Flag1 { get; set; } = false;

        public bool Flag2 { get; set; } = false;
        public bool Flag3 { get; set; } = false;
        public bool Flag4 { get; set; } = false;
        public bool Flag5 { get; set; } = false;
        public bool Flag6 { get; set; } = false;

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        public LocalOnLine() { }

        public LocalOnLine(string s)
        {
            // Needs at least nine parts. A flag is true only when its part is exactly "True", the
            // form that bool.ToString writes.
            string[] parts = s.Split('-');

            // Convert.ToInt64 throws FormatException on a part that is not numeric.
            CurDay = Convert.ToInt64(parts[0]);
            Flag1 = string.Equals("True", parts[1]);
            Flag2 = string.Equals("True", parts[2]);
            Flag3 = string.Equals("True", parts[3]);
            Flag4 = string.Equals("True", parts[4]);
            Flag5 = string.Equals("True", parts[5]);
            Flag6 = string.Equals("True", parts[6]);

            StartTime = Convert.ToInt64(parts[7]);
            EndTime = Convert.ToInt64(parts[8]);
        }
        public override string ToString()
        {
            return $"{CurDay}-{Flag1.ToString()}-{Flag2.ToString()}-{Flag3.ToString()}-{Flag4.ToString()}-{Flag5.ToString()}-{Flag6.ToString()}-{StartTime}-{EndTime}";
        }
    }

    [ETModel.ObjectSystem]
    public class LocalOnLineComponentAwakeSystem : AwakeSystem<LocalOnLineComponent>
    {
        public override void Awake(LocalOnLineComponent self)
        {
            self.Awake();
        }
    }

    public class LocalOnLineComponent : Component
    {
        BinaryComponent component;

        LocalOnLine onLine;

        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string s = component.Load(typeof(LocalOnLine).FullName);
            if (string.IsNullOrEmpty(s))
            {
                // On first run EndTime is set to now, so the gap that ShowLevel checks starts at
                // zero.
                onLine = new LocalOnLine();
                onLine.EndTime = component.GetTime();
            }
            else
            {
                onLine = new LocalOnLine(s);
            }

            // A new GetDate value clears all six claims; both times are kept.
            if (onLine.CurDay != component.GetDate())
            {
                onLine.CurDay = component.GetDate();
                onLine.Flag1 = false;
                onLine.Flag2 = false;
                onLine.Flag3 = false;
                onLine.Flag4 = false;
                onLine.Flag5 = false;
                onLine.Flag6 = false;
            }

            // StartTime is stamped again on every Awake, after the day check, while EndTime keeps
            // its saved value.
            onLine.StartTime = component.GetTime();

            component.Save(typeof(LocalOnLine).FullName, onLine.ToString());
        }


        public long GetStartTime()
        {
            return onLine.StartTime;
        }

        public long GetEndTime()
        {
            return onLine.EndTime;
        }
        /// <summary>
        /// tier 1..6 marks that claim. Other values change nothing but still save.
        /// </summary>
        public void Set(int tier)
        {
            switch (tier)
            {
                case 1:
                    onLine.Flag1 = true;
                    break;
                case 2:
                    onLine.Flag2 = true;
                    break;
                case 3:
                    onLine.Flag3 = true;
                    break;
                case 4:
                    onLine.Flag4 = true;
                    break;
                case 5:
                    onLine.Flag5 = true;
                    break;
                case 6:
                    onLine.Flag6 = true;
                    break;
                default:
                    break;
            }
            component.Save(typeof(LocalOnLine).FullName, onLine.ToString());

            // Fires only when all six flags are set, and again on every later Set.
            if(!Check())Game.EventSystem.Run(EventIdType.UpdateActivity, ActivityType.OnLine);
        }

        //获取领取状态
        public bool Get(int tier)
        {
            switch (tier)
            {
                case 1:
                    return onLine.Flag1;
                
                case 2:
                    return onLine.Flag2;
                    
                case 3:
                    return onLine.Flag3;
                    
                case 4:
                    return onLine.Flag4;
                    
                case 5:
                    return onLine.Flag5;
                    
                case 6:
                    return onLine.Flag6;
                    
                // An unknown tier reports true, the same answer as an already claimed one.
                default:
                    return true;
                    
            }
        }

        /// <summary>
        /// Stamps the time that ShowLevel measures from and saves it at once.
        /// </summary>
        public void Level()
        {
            onLine.EndTime = component.GetTime();
            component.Save(typeof(LocalOnLine).FullName, onLine.ToString());
        }

        public bool ShowLevel()
        {
            // Needs DoubleComponent on the scene. An id that was never added (-1) or a value of 0
            // gives false.
            long time = Game.Scene.GetComponent<DoubleComponent>().Get(18001005);
            if (time <= 0)
            {
                return false;
            }
            long now = component.GetTime();
            // With EndTime 1000, now 1300 gives 300 > 299, so the result is true, while 1299 gives
            // false.
            return now - onLine.EndTime > 299;
        }

        /// <summary>
        /// True while at least one of the six flags is still unset.
        /// </summary>
        public bool Check()
        {
            return !onLine.Flag1 || !onLine.Flag2 || !onLine.Flag3 || !onLine.Flag4 || !onLine.Flag5 || !onLine.Flag6;
        }
    }

}
