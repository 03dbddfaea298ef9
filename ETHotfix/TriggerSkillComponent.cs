/*
 * Maps named events onto SkillEntityComponent: adding or removing an equipped skill's effect,
 * queueing a play, playing a one-shot show effect, and rebuilding the reward tables.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.Events;

namespace ETHotfix
{
    [Event("SkillTop")]
    public class LoadSkillEntity : AEvent<int>
    {
        public override void Run(int skillID)
        {
             // There is no null check here, unlike the play and config handlers, so the component
             // must already be on the scene for SkillTop and SkillDown.
             Game.Scene.GetComponent<SkillEntityComponent>().AddSkill(skillID);
        }
    }


    [Event("SkillDown")]
    public class UninstallSkillEntity:AEvent<int>
    {
        public override void Run(int skillID)
        {
            Game.Scene.GetComponent<SkillEntityComponent>().Remove(skillID);
        }
    }

    [Event("PlayEffet")]
    public class UpdateSkillEntity : AEvent<int>
    {
        public override void Run(int skillID)
        {
            Game.Scene.GetComponent<SkillEntityComponent>()?.PlaySkill(skillID);
        }
    }

    [Event("PlayShowEffet")]
    public class UpdateShouSkillEntity : AEvent<int>
    {
        public override void Run(int skillID)
        {
            Game.Scene.GetComponent<SkillEntityComponent>()?.PlayShowSkill(skillID);
        }
    }

    [Event("ChangeInitHeChengCfgCfg")]
    public class ChangeInitHeChengCfgCfg : AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<SkillEntityComponent>()?.Initcfg();
        }
    }
}
