/*
 * Drives the level-up panel. It shows the current level's stats and costs from RoleLvCfg, a short
 * log of recent XiuWei gains, and one of two buttons. When the level's NxtTpID is 0, the promote
 * button spends XiuWei and gold. Otherwise, the breakthrough button also spends the listed
 * materials and succeeds only on a random roll. Both paths refresh the panel through UpdateLv
 * after the level changes. UpdateTex receives log lines from the UpdateXianData event.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DragonBones;
using DG.Tweening;
using ETModel;

namespace ETHotfix
{
    public class UIXXComponent : Component
    {

        /// <summary>
        /// Recent log lines, newest last, mirrored into texs.
        /// </summary>
        Queue<string> texQue;


        Text[] texs;
        /// <summary>
        /// Cost slots: index 0 holds the XiuWei cost, index 1 the gold cost, and the remaining
        /// slots the breakthrough materials.
        /// </summary>
        List<Text> tupos;
        //显示面板
        Text nameTex, fightTex, curValue;

        Text successTex, jiNengTex;

        UnityArmatureComponent animation;

        Button jsBtn, tpBtn;
        public void Awake()
        {
            texQue = new Queue<string>();

            var reference = GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            UnityEngine.Transform grid = reference.Get<GameObject>("Grid").gameObject.transform;
            UnityEngine.Transform conTex = reference.Get<GameObject>("conTex").gameObject.transform;
            jsBtn = reference.Get<GameObject>("jsBtn").GetComponent<Button>();
            tpBtn = reference.Get<GameObject>("tpBtn").GetComponent<Button>();
            Button bagBtn = reference.Get<GameObject>("BagBtn").GetComponent<Button>();
            ActionHelper.Add(jsBtn.onClick, JSClick);
            ActionHelper.Add(tpBtn.onClick, TuPoClick);
            ActionHelper.Add(bagBtn.onClick, () => Game.EventSystem.Run("LoadUIXXBag"));
            nameTex = reference.Get<GameObject>("NameTex").GetComponent<Text>();
            fightTex = reference.Get<GameObject>("fightTex").GetComponent<Text>();
            curValue = reference.Get<GameObject>("curValue").GetComponent<Text>();
            successTex = reference.Get<GameObject>("sussTex").GetComponent<Text>();
            jiNengTex = reference.Get<GameObject>("nexName").GetComponent<Text>();

            animation = reference.Get<GameObject>("晋升Sprite").GetComponent<UnityArmatureComponent>();

            // Every log slot starts blank and every cost slot starts hidden, so UpdateLv and
            // UpdateTex fill only what they need.
            texs = new Text[grid.childCount];
            for (int i = 0; i < grid.childCount; i++)
            {
                texs[i] = grid.GetChild(i).GetComponent<Text>();
                texs[i].text = "";
            }

            tupos = new List<Text>();
            for (int i = 0; i < conTex.childCount; i++)
            {
                Text t = conTex.GetChild(i).GetComponent<Text>();
                t.transform.gameObject.SetActive(false);
                tupos.Add(t);
            }
         
            UpdateLv();
        }
        public void UpdateTex(string message)
        {
            // The queue grows to six entries and then stays there: at six, one entry is dropped
            // before the new one goes in. The Grid therefore needs at least six Text children for
            // the loop below.
            if (texQue.Count > 5)
            {
                texQue.Dequeue();
            }
            texQue.Enqueue(message);

            int i = 0;
            // Lines are written oldest first, starting from texs[0]. Slots beyond the queue length
            // keep their blank text.
            foreach (string str in texQue)
            {
                texs[i++].text = str;
            }
            curValue.text = Game.Scene.GetComponent<LocalPlayerComponent>().Get().XiuWei.ToString();
        }

        public void UpdateLv()
        {
            tupos.ForEach(v => v.gameObject.SetActive(false));
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();

            RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>()
                  .Get(typeof(RoleLvCfg), info.Lv) as RoleLvCfg;
            nameTex.text = cfg.TipName;
            // Atk and JiNeng are stored in tenths; for example, Atk 150 shows as "15%". Weight is
            // shown unchanged as the breakthrough success percentage that TuPoClick rolls against.
            fightTex.text = (cfg.Atk / 10f) + "%";
            successTex.text = cfg.Weight + "%";
            jiNengTex.text = (cfg.JiNeng / 10f) + "";
            int index = 0;
            // tupos needs at least two slots, plus one for each material that GetTupo returns.
            tupos[index++].text = "修为值 * " + Game.Scene.GetComponent<BinaryComponent>().GetNumber(cfg.NxtXiuWei);
            tupos[index++].text = "灵石 * " + Game.Scene.GetComponent<BinaryComponent>().GetNumber(cfg.NxtMoney);

            if (cfg.NxtTpID != 0)
            {
                var tuPoItems = Game.Scene.GetComponent<LocalXXComponent>().GetTupo(cfg.NxtTpID);
                ConfigComponent config = Game.Scene.GetComponent<ConfigComponent>();
                foreach (var pair in tuPoItems)
                {
                    HeChengCfg heChengCfg = config.Get(typeof(HeChengCfg), pair.Key) as HeChengCfg;
                    tupos[index++].text = heChengCfg.Name + " * " + pair.Value;
                }
            }
            // index now counts the filled slots, and only those slots stay visible.
            for (int i = 0; i < tupos.Count; i++)
            {
                tupos[i].gameObject.SetActive(i < index);
            }
            curValue.text = Game.Scene.GetComponent<LocalPlayerComponent>().Get().XiuWei.ToString();

            // Exactly one button is shown: promote when there is no breakthrough id, breakthrough
            // otherwise.
            jsBtn.gameObject.SetActive(cfg.NxtTpID == 0);
            tpBtn.gameObject.SetActive(cfg.NxtTpID != 0);
        }

        /// <summary>
        /// Costs are read from the current level's config before ChangePlay_LV moves the player on.
        /// Deductions pass negated amounts to the Change methods.
        /// </summary>
        public void JSClick()
        {
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();

            RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>()
                  .Get(typeof(RoleLvCfg), info.Lv) as RoleLvCfg;
            if (info.XiuWei < cfg.NxtXiuWei)
            {
                Game.EventSystem.Run("ShowDig", " 修为值不足！");
                return;
            }
            if (info.GoldCount < cfg.NxtMoney)
            {
                Game.EventSystem.Run("ShowDig", " 灵石不足！");
                return;
            }

            LocalPlayerComponent player = Game.Scene.GetComponent<LocalPlayerComponent>();
            player.ChangePlay_Gold(cfg.NxtMoney * -1);
            player.ChangePlay_XiuWei(cfg.NxtXiuWei * -1);
            player.ChangePlay_LV();

            UpdateLv();
            animation.animation.Play("Sprite", -1);
            Game.EventSystem.Run("ShowDig", " 晋升成功！");
            Game.Scene.GetComponent<AudiosComponent>().PlayLong();

            // Only the plain promote path raises this event after a level change.
            Game.EventSystem.Run("ChangeInitHeChengCfgCfg");
        }

        public void TuPoClick()
        {

            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();

            RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>()
                  .Get(typeof(RoleLvCfg), info.Lv) as RoleLvCfg;
            if (info.XiuWei < cfg.NxtXiuWei)
            {
                Game.EventSystem.Run("ShowDig", " 修为值不足！");
                return;
            }
            if (info.GoldCount < cfg.NxtMoney)
            {
                Game.EventSystem.Run("ShowDig", " 灵石不足！");
                return;
            }
            // Materials are checked after XiuWei and gold, so the message shown names the first
            // shortfall in that order.
            if (!Game.Scene.GetComponent<LocalXXComponent>().CheckTuPo(cfg.NxtTpID))
            {
                Game.EventSystem.Run("ShowDig", "突破物资不足！");
                return;
            }


            LocalXXComponent xx = Game.Scene.GetComponent<LocalXXComponent>();
            var tuPoItems = xx.GetTupo(cfg.NxtTpID);
            // Materials are removed before the roll, so they are spent whether or not the
            // breakthrough succeeds. XiuWei and gold are deducted only on success.
            foreach (var pair in tuPoItems)
            {
                xx.Remove(pair.Key, pair.Value);
            }

            int roll = RandomHelper.RandomNumber(0, 100);
            // Success when roll is at most Weight. For example, with Weight 30, a roll of 30
            // succeeds and a roll of 31 fails.
            if (roll <= cfg.Weight)
            {
                LocalPlayerComponent player = Game.Scene.GetComponent<LocalPlayerComponent>();
                player.ChangePlay_Gold(cfg.NxtMoney * -1);
                player.ChangePlay_XiuWei(cfg.NxtXiuWei * -1);
                player.ChangePlay_LV();
                UpdateLv();
                animation.animation.Play("Sprite", -1);

                Game.Scene.GetComponent<LocalXXComponent>().ClearTuPo();
                Game.EventSystem.Run("ShowDig", " 突破成功！");
                Game.Scene.GetComponent<AudiosComponent>().PlayLong();
            }
            else
            {
                // On failure, neither ClearTuPo nor UpdateLv runs, so the panel keeps the same
                // level and costs.
                Game.EventSystem.Run("ShowDig", " 突破失败！");
            }
        }






    }
}
