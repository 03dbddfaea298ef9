/*
 * Keeps timed skills in a Local_SkillInfo whose due dates are six hours after each skill was added
 * or renewed. Every change puts the info on skillQue. Update saves one queued entry per frame and
 * raises "UpdateSkill", then removes the skill whose due date, tracked by GetMin in minTime and
 * minSkillID, has passed. Awake restores saved skills and drops expired ones. With no save, it
 * grants two starting skills as war skills one second apart. Adding a skill already owned renews
 * its due date and pays gold instead.
 */
using ETModel;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
    [ObjectSystem]
    public class LocalSkillComponentAwakeSystem : AwakeSystem<LocalSkillComponent>
    {
        public override void Awake(LocalSkillComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class LocalSkillComponentUpdateSystem : UpdateSystem<LocalSkillComponent>
    {
        public override void Update(LocalSkillComponent self)
        {
            self.Update();
        }
    }

    public class LocalSkillComponent : Component
    {
        private BinaryComponent component;
        private Local_SkillInfo skillInfo;
        /// <summary>
        /// minTime is the earliest due date in seconds, or -1 when no skills are held. minSkillID
        /// is the skill that owns that date.
        /// </summary>
        private long minTime = 0;
        private int minSkillID = 0;
        /// <summary>
        /// Each entry is the same skillInfo reference, so a save writes the state as it is at save
        /// time. Several entries only cause repeated saves, one per frame.
        /// </summary>
        private Queue<Local_SkillInfo> skillQue;

        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string saved = component.Load(typeof(Local_SkillInfo).FullName);
            skillQue = new Queue<Local_SkillInfo>();
            if (string.IsNullOrEmpty(saved))
            {
                // InitSkill sets skillInfo and adds the first skill before its first await, so
                // GetMin below already sees that skill.
                InitSkill().Coroutine();
            }
            else
            {
                skillInfo = new Local_SkillInfo(saved);

                //判断时间是否已经失效
                List<int> expired = new List<int>();
                // Expired ids are collected first because a dictionary cannot be changed while it
                // is being enumerated.
                foreach (var item in skillInfo.skills)
                {
                    // A skill counts as expired when its due date is at or before the current
                    // second.
                    if (item.Value.DueDate <= component.GetTime())
                    {
                        expired.Add(item.Key);
                    }
                }
                //移除失效的
                if (expired.Count > 0)
                {
                    for (int i = 0; i < expired.Count; i++)
                    {
                        skillInfo.skills.Remove(expired[i]);
                    }
                    // A save is queued only when at least one skill was dropped.
                    skillQue.Enqueue(skillInfo);
                }
            }
            GetMin();
        }

        public async ETVoid InitSkill()
        {
            skillInfo = new Local_SkillInfo();
            Add(90000035, true);
            // The second starting skill arrives 1000 ms later, and only it gets a "SkillTop" event
            // here.
            await TimerComponent.Instance.WaitAsync(1000);
            Add(90000036, true);
            Game.EventSystem.Run("SkillTop", 90000036);
            skillQue.Enqueue(skillInfo);
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose();
            // Entries still waiting on the queue are discarded without being saved.
            skillQue.Clear();
        }

        public Dictionary<int, Local_Skill> Get()
        {
            return skillInfo.skills;
        }

        public Local_Skill GetOne(int skillId)
        {
            // Returns null for a skill id that is not held.
            if (skillInfo.skills.ContainsKey(skillId)) return skillInfo.skills[skillId];
            return null;
        }

        public Dictionary<int, Local_Skill> GetWar()
        {
            // GetWar and GetNoWar build a new dictionary on each call, holding the same
            // Local_Skill objects.
            Dictionary<int, Local_Skill> equipped = new Dictionary<int, Local_Skill>();
            foreach (var item in skillInfo.skills)
            {
                if (item.Value.IsWar)
                {
                    equipped.Add(item.Key, item.Value);
                }
            }
            return equipped;
        }

        public Dictionary<int, Local_Skill> GetNoWar()
        {
            Dictionary<int, Local_Skill> unequipped = new Dictionary<int, Local_Skill>();
            foreach (var item in skillInfo.skills)
            {
                if (!item.Value.IsWar)
                {
                    unequipped.Add(item.Key, item.Value);
                }
            }
            return unequipped;
        }

        public void Update()
        {
            //更新
            if (skillQue.Count > 0)
            {
                // At most one save and one "UpdateSkill" event happen per frame.
                component.Save(typeof(Local_SkillInfo).FullName, skillQue.Dequeue().ToString());
                Game.EventSystem.Run("UpdateSkill");
            }
            //检测是否到期
            if (minTime == -1) return;
            //判断是否删除
            if (component.GetTime() >= minTime)
            {
                // After a removal, GetMin picks the next earliest skill, so expiries are handled
                // one per frame.
                if (skillInfo.skills.ContainsKey(minSkillID))
                {
                    // An equipped skill raises "SkillDown" before it is removed.
                    if (skillInfo.skills[minSkillID].IsWar) Game.EventSystem.Run("SkillDown", minSkillID);
                    skillInfo.skills.Remove(minSkillID);
                    //更新
                    skillQue.Enqueue(skillInfo);
                    GetMin();
                }
            }
        }

        public void Add(int skillID, bool iswar = false)
        {
            // The config is read first because both branches need it: the name for a new skill,
            // the sell price for a repeat.
            SkillCfg skillcfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skillID) as SkillCfg;

            if (!skillInfo.skills.ContainsKey(skillID))
            {
                Local_Skill local = new Local_Skill();
                local.SkillID = skillID;
                local.IsWar = iswar;
                // A new skill is due six hours from now.
                local.DueDate = component.GetNextTime();
                skillInfo.skills.Add(skillID, local);
                skillQue.Enqueue(skillInfo);
                Game.EventSystem.Run("ShowDig", string.Format("获得技能<color=red>{0}</color>", skillcfg.Name));
            }
            else
            {
                //修改保值期限
                skillInfo.skills[skillID].DueDate = component.GetNextTime();
                skillQue.Enqueue(skillInfo);
                // A repeat pays SellPrice * 10 gold, so a price of 30 gives 300, and its due date
                // moves to six hours from now.
                Game.EventSystem.Run("ShowDig", string.Format("获得灵石 *<color=red>{0}</color>", skillcfg.SellPrice*10));
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_Gold(skillcfg.SellPrice * 10);
            }
            // A new or renewed due date can change the next expiry.
            GetMin();
        }

        public void War(int skillID, bool isWar)
        {
            // An id that is not held changes nothing and raises no event.
            var EventName = isWar ? "SkillTop" : "SkillDown";
            if (skillInfo.skills.ContainsKey(skillID))
            {
                skillInfo.skills[skillID].IsWar = isWar;
                skillQue.Enqueue(skillInfo);
                Game.EventSystem.Run(EventName, skillID);
            }
        }

        private void GetMin()
        {
            // The search starts from now plus six hours, which is no earlier than any due date set
            // by Add. An empty set gives -1 and the loop does not run. With due dates T+100 and
            // T+50, the result is T+50. Because the test uses <=, ties go to the last one
            // enumerated.
            minTime = skillInfo.skills.Count == 0 ? -1 : component.GetNextTime();
            foreach (var item in skillInfo.skills.Values)
            {
                if (item.DueDate <= minTime)
                {
                    minTime = item.DueDate;
                    minSkillID = item.SkillID;
                }
            }
        }
    }
}
