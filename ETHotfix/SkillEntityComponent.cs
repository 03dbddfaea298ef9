/*
 * Drives skill effects on the boss screen. It builds one hidden SkillEntityItem per equipped
 * skill, queues skill ids that events push in, and plays one queued id per second from a loop that
 * never exits. Every few plays it also rolls a reward item from weighted tables that Initcfg reads
 * from the level and breakthrough configs. The item dictionary, the trigger stack and the hit
 * counters are shared between the event-driven public methods and that loop. Awake needs the
 * UIBoss and UISkill windows to exist already, since it reads transforms from both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class SkillEntityComponentAwakeSystem : AwakeSystem<SkillEntityComponent>
    {

        public override void Awake(SkillEntityComponent self)
        {
            self.Awake();
        }
    }


    public class SkillEntityComponent:Component
    {

        /// <summary>
        /// Keyed by skill id. Each entry owns an instantiated effect object until Remove destroys
        /// it.
        /// </summary>
        private Dictionary<int, SkillEntityItem> dicSkill = new Dictionary<int, SkillEntityItem>();

        private Transform skillparentPos;
        private Transform skillNamePos;
        private Transform skillShowparentPos;

        private int[] quality = { 30, 20, 10, 10, 10, 3, 2 };
        /// <summary>
        /// Weights for the reward amount. Index i gives amount i + 1, so a draw gives one item 90
        /// times in 100 and five items once in 100.
        /// </summary>
        private int[] number = { 90, 4, 3, 2, 1};

        /// <summary>
        /// weightData[i] is the draw weight of hcData[i]. Initcfg fills both from the same parsed
        /// entries, so they always have the same length.
        /// </summary>
        private int[] weightData;
        private int[] idData;

        private HeChengCfg[] hcData;


        /// <summary>
        /// hit counts plays since the last reward, and hitNumber is the count it must reach,
        /// redrawn after each reward.
        /// </summary>
        private int hitNumber = 0;
        private int hit = 0;


        public void Awake()
        {
            // The transforms are resolved once, here. AddSkill reads skillparentPos and
            // skillNamePos, so both must be set before the war skills are added below.
            skillparentPos = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>().skillparentPos;
            skillNamePos = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>().skillNamePos;
            skillShowparentPos = Game.Scene.GetComponent<UIComponent>().Get("UISkill").GetComponent<UISkillComponent>().selViewObject.transform;

            Dictionary<int, Local_Skill> dic = Game.Scene.GetComponent<LocalSkillComponent>().GetWar();
            foreach (int key in dic.Keys)
	        {
		        AddSkill(key);
	        }

            // Initcfg runs before the loop starts because the first reward roll reads weightData
            // and hcData.
            Initcfg();
            // Started without awaiting, so Awake returns at once while the loop keeps running on
            // timer ticks.
            skillwhile().Coroutine();

            Local_PlayInfo info =  Game.Scene.GetComponent<LocalPlayerComponent>().Get();

        }


        public void AddSkill(int skillId)
        {
            SkillCfg cfg =
                (SkillCfg) Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skillId);
            // Dictionary.Add throws if the id is already present, so a skill id can be added only
            // once until Remove drops it.
            dicSkill.Add(skillId, new SkillEntityItem(cfg.EffectName, cfg.Name, cfg.Attack, skillparentPos, skillNamePos.position));
        }


        public void PlaySkill(int skillId)
        {
            
            // This only queues the id, and the loop plays it on a later tick. The stack is last-in
            // first-out, so the newest trigger plays first.
            triggerStack.Push(skillId);
        }

        public void Remove(int skillId)
        {
            // The indexer throws KeyNotFoundException for an id that was never added.
            dicSkill[skillId].Remove();
            dicSkill.Remove(skillId);
        }


        public void PlayShowSkill(int skillId)
        {
            SkillCfg cfg =
                (SkillCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(SkillCfg), skillId);
            // The show item starts its own animation and destroys itself after a second, so no
            // reference is kept.
            new SkillShowItem(cfg.EffectName, skillShowparentPos);
        }

        /// <summary>
        /// 60 is only the initial capacity. The loop trims the stack once more than 50 ids remain.
        /// </summary>
        private Stack<int> triggerStack = new Stack<int> (60);


        private async ETVoid skillwhile()
        {
            while (true)
            {
               
                // At most one id is handled per one-second tick. An empty stack just waits for the
                // next tick.
                if (triggerStack.Count>0)
                {

                    int skillId = triggerStack.Pop();
                    Debug.Log(dicSkill.Count);

                    SkillEntityItem item = null;
                    // An id with no built item is popped and dropped without playing.
                    if (dicSkill.TryGetValue(skillId, out item))
                    {
                        if (OnCanGet())
                        {
                            Game.EventSystem.Run("GetGoodsAudio");
                            RangeGetData();
                        }
                        

                        Game.EventSystem.Run("PlaySkillAudio");
                        item.PlayAnimation().Coroutine();
                        // When more than 50 triggers are still pending after this pop, all but the
                        // three newest are discarded. Popping puts the top id in newest[0], and
                        // pushing back 0, 1, 2 leaves newest[2] on top, so those three then play
                        // in reverse of their order. The UIAutoBoss window then gets text built
                        // from random numbers drawn between 800000 and 1000000 and between 200000
                        // and 500000.
                        if (triggerStack.Count > 50)
                        {
                            int[] newest = new int[3];
                            for (int i = 0; i < 3; i++)
                            {
                                newest[i] = triggerStack.Pop();
                            }

                            triggerStack.Clear();

                            for (int i = 0; i < 3; i++)
                            {
                                triggerStack.Push(newest[i]);
                            }

                            Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss")
                                .GetComponent<UIAutoBossComponent>().TextChange_Blood(
                                    Game.Scene.GetComponent<BinaryComponent>().GetNumber(
                                        RandomHelper.RandomNumber(800000, 1000000))).Coroutine();

                            Game.Scene.GetComponent<UIComponent>().Get("UIAutoBoss")
                                .GetComponent<UIAutoBossComponent>().TextChange_Money(
                                    Game.Scene.GetComponent<BinaryComponent>().GetNumber(
                                        RandomHelper.RandomNumber(200000, 500000))).Coroutine();
                        }
                    }
                    
                }
                // The wait sits at the end so every pass yields, including passes with nothing to
                // play.
                await TimerComponent.Instance.WaitAsync(1000);
            }
        }


        public void playaudio()
        {

        }

        /// <summary>
        /// Picks an index with probability in proportion to its weight. It sums the weights, draws
        /// RandomNumber(0, sum), then walks a running total and returns the first index whose total
        /// exceeds the draw. With {90, 4, 3, 2, 1} the sum is 100, and a draw of 92 passes 90 and
        /// stops at 94, returning 1. A zero weight never wins, and if no total exceeds the draw the
        /// result is 0.
        /// </summary>
        public int ProbabilityRandomNumber(int[] rate)
        {
            int sum = 0;
            for (int i = 0; i < rate.Length; i++)
            {
                sum += rate[i];
            }
            // One shared generator, so draws made back to back are independent.
            int randNum = RandomHelper.RandomNumber(0, sum);
            int tempNum = 0;
            for (int i = 0; i < rate.Length; i++)
            {
                tempNum += rate[i];

                if (randNum < tempNum)
                {
                    return i;
                }
            }
            return 0;
        }



        /// <summary>
        /// Rebuilds the reward tables for the player's current level. Starting at the player's Lv,
        /// it steps up through RoleLvCfg entries until one has a nonzero NxtTpID. It then reads
        /// that TuPoCfg's Ids string as semicolon-separated id-weight pairs. For example,
        /// "101-5;102-15" gives hcData the HeChengCfg entries 101 and 102 with weights 5 and 15. A
        /// pair without '-' or with a non-numeric part makes int.Parse or the index throw.
        /// hitNumber is redrawn but hit is kept.
        /// </summary>
        public void Initcfg()
        {
            // Only weightData is checked before clearing hcData, because the two arrays are always
            // created together.
            if (weightData != null)
            {
                Array.Clear(weightData, 0, weightData.Length);
                Array.Clear(hcData, 0, hcData.Length);
            }


            int lv = Game.Scene.GetComponent<LocalPlayerComponent>().Get().Lv;
            RoleLvCfg cfg = (RoleLvCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), lv);
            while (cfg.NxtTpID == 0)
            {
                cfg = (RoleLvCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), ++lv);
            }

            TuPoCfg tpCfg = (TuPoCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(TuPoCfg), cfg.NxtTpID);
            string[] idRate = tpCfg.Ids.Split(';');
            weightData = new int[idRate.Length];
            hcData = new HeChengCfg[idRate.Length];
            for (int i = 0; i < idRate.Length; i++)
            { 
                string[] pair = idRate[i].Split('-');
                hcData[i] = (HeChengCfg)Game.Scene.GetComponent<ConfigComponent>().Get(typeof(HeChengCfg), int.Parse(pair[0]));
                weightData[i] = int.Parse(pair[1]);
            }

            // Unity's integer Range excludes the upper bound, so hitNumber is 4 to 9.
            hitNumber = UnityEngine.Random.Range(4,10);
        }


        //连打事件
        private bool OnCanGet()
        {
            // Returns true once every hitNumber + 1 calls. With hitNumber 5, calls one to five
            // raise hit to 5 and return false, and the sixth call resets hit, draws a new
            // hitNumber and returns true.
            if (hit < hitNumber)
            {
                hit++;
                return false;
            }
            else
            {
                hit = 0;
                hitNumber = UnityEngine.Random.Range(4, 10);
                return true;
            }
        }

        /// <summary>
        /// Grants one reward. The amount is 1 to 5 from the number weights and the item comes from
        /// weightData; both go to LocalXXComponent, and the item name goes to the AnimationWZ
        /// event. Initcfg must have run first so that hcData is filled.
        /// </summary>
        public void RangeGetData()
        {
            int which = ProbabilityRandomNumber(quality);
            int amount = ProbabilityRandomNumber(number)+1;

            int itemIndex = ProbabilityRandomNumber(weightData);

            
            Game.Scene.GetComponent<LocalXXComponent>().Add(hcData[itemIndex].Id, amount);
            Game.EventSystem.Run("AnimationWZ", 2, hcData[itemIndex].Name);

        }

    }  

}
