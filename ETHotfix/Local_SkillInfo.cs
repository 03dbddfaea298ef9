/*
 * Reads and writes the owned-skill save record. Local_Skill turns one dash-joined entry into typed
 * fields and back. Local_SkillInfo splits the ';'-joined record into a map keyed by SkillID and
 * joins it again through each skill's ToString.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// One owned skill, saved as "SkillID-IsWar-DueDate", e.g. "90000035-True-1700021600".
    /// </summary>
    public class Local_Skill
    {
        public int SkillID { get; set; }

        /// <summary>
        /// Equipped.
        /// </summary>
        public bool IsWar { get; set; }

        /// <summary>
        /// Expiry in unix seconds.
        /// </summary>
        public long DueDate { get; set; }

        public Local_Skill() { }

        public Local_Skill(string content)
        {
            // A short or malformed entry is logged rather than thrown. The fields parsed before
            // the failure keep their values and the rest stay at their defaults (0, false).
            try
            {
                string[] strs = content.Split('-');
                SkillID = int.Parse(strs[0]);
                // Only the exact text "True", as bool.ToString writes it, reads as equipped; any
                // other text gives false.
                IsWar = string.Equals(strs[1], "True");
                DueDate = long.Parse(strs[2]);
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return SkillID + "-" + IsWar.ToString() + "-" + DueDate;
        }
    }

    /// <summary>
    /// Owned skills by SkillID, saved as the skills joined by ';'.
    /// </summary>
    public class Local_SkillInfo
    {
        public Dictionary<int, Local_Skill> skills = new Dictionary<int, Local_Skill>();

        public Local_SkillInfo() { }

        public Local_SkillInfo(string content)
        {
            try
            {
                foreach (string str in content.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    Local_Skill skill = new Local_Skill(str);
                    // A repeated SkillID makes Add throw. The catch below logs it and stops, so
                    // earlier skills stay and later ones are not read. An entry that failed to
                    // parse is still added, under SkillID 0.
                    skills.Add(skill.SkillID, skill);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(content + "  " + e);
            }
        }

        public override string ToString()
        {
            return string.Join(";", skills.Values);
        }
    }
}
