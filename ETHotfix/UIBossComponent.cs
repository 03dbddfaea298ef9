/*
 * Runs the boss window, which shows the current boss image, background and health bar. It applies
 * damage and moves to the next boss when health runs out. Awake looks up controls by name and
 * draws the boss once. UpdateHP then changes the stored boss HP and redraws the bar against
 * bossAllHP, which only UpdateBoss sets. The event classes below create the window and send hit,
 * skill, damage and boss-change events to the instance registered as UIBoss.
 */
using System.IO;
using DG.Tweening;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UIBossComponent : Component
    {
        /// <summary>
        /// Public so SkillEntityComponent can parent skill effects here and place skill name text
        /// at skillNamePos.
        /// </summary>
        public Transform skillparentPos;
        public Transform skillNamePos;
        private RawImage bg;
        private RawImage boss;
        private Slider bloodslider;
        private long bossAllHP;
        private Text bloodHP;

        public void Awake()
        {
            ReferenceCollector rc = GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            bg = rc.Get<GameObject>("BossBg").GetComponent<RawImage>();
            boss = rc.Get<GameObject>("Boss").GetComponent<RawImage>();
            bloodslider = rc.Get<GameObject>("BooldSlider").GetComponent<Slider>();
            skillparentPos = rc.Get<GameObject>("SkillPos").GetComponent<Transform>();
            skillNamePos = rc.Get<GameObject>("SkillNamePos").GetComponent<Transform>();
            bloodHP = rc.Get<GameObject>("HP").GetComponent<Text>();

            UpdateBoss();
        }

        public void ChangeHP(float f)
        {
            bloodslider.value = f;
        }

        public void UpdateHP(long damage)
        {
            // The damage is cast to int before the stored boss HP changes, and the returned
            // remaining HP drives both the bar and the text. With a total of 1000 and 750 damage
            // on a full bar, hpLeft is 250 and the bar shows 0.25.
            long hpLeft = Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_BossHP((int) damage);
            bloodslider.value = (float) hpLeft / bossAllHP;
            bloodHP.text = $"{Game.Scene.GetComponent<BinaryComponent>().GetNumber2(hpLeft)} / {Game.Scene.GetComponent<BinaryComponent>().GetNumber(bossAllHP)}";
            // On a kill, the next boss id is CurBossID + 1, its config's Hp is stored as the new
            // HP, and one random equipment piece is awarded. The piece is drawn with argument 1
            // below id 11000030 and with 2 from there on. bossAllHP and the images still belong to
            // the old boss until UpdateBoss runs again.
            if (hpLeft <= 0)
            {
                bloodHP.text = "0 / " + Game.Scene.GetComponent<BinaryComponent>().GetNumber(bossAllHP);
                Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();
                int nextBossId = info.CurBossID + 1;
                BossCfg cfg =
                    (BossCfg) Game.Scene.GetComponent<ConfigComponent>().Get(typeof(BossCfg), nextBossId);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_ResetHP(cfg.Hp);
                Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_BossID(nextBossId);
                int eqid;
                if (nextBossId < 11000030)
                {
                    eqid = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(1);
                }
                else
                {
                    eqid = Game.Scene.GetComponent<LocalUIBagComponent>().GetRandomEq(2);
                }

                RoleEqCfg eqCfg = (RoleEqCfg) Game.Scene.GetComponent<ConfigComponent>()
                    .Get(typeof(RoleEqCfg), eqid);
                Game.EventSystem.Run("ShowDig", "获得 * " + eqCfg.EqName);
            }
        }

        public void HitBoss()
        {
            // A quick 10% swell and return, 0.1 s each way.
            boss.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f).OnComplete(() =>
            {
                boss.transform.DOScale(Vector3.one, 0.1f);
            });
        }

        public void SkillBoss()
        {
            // Flips the boss image to face the other way for 0.1 s, then turns it back.
            boss.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.1f).OnComplete(() =>
            {
                boss.transform.DOLocalRotate(Vector3.zero, 0.1f);
            });
        }

        /// <summary>
        /// Reads the current boss id and HP from the player record. A saved HP of 300 against a
        /// config Hp of 1200 fills the bar to 0.25.
        /// </summary>
        public void UpdateBoss()
        {
            Local_PlayInfo info = Game.Scene.GetComponent<LocalPlayerComponent>().Get();

            BossCfg cfg = (BossCfg) Game.Scene.GetComponent<ConfigComponent>().Get(typeof(BossCfg), info.CurBossID);
            boss.texture = ImageFactory.Create(cfg.BossImage);
            bg.texture = ImageFactory.Create(cfg.BgImage);
            float hpRatio = info.CurBossHP / (float) cfg.Hp;
            ChangeHP(hpRatio);
            // UpdateHP divides by this value, so it must be set before any damage arrives.
            bossAllHP = cfg.Hp;
            bloodHP.text =
                $"{Game.Scene.GetComponent<BinaryComponent>().GetNumber(info.CurBossHP)} / {Game.Scene.GetComponent<BinaryComponent>().GetNumber(bossAllHP)}";
            Debug.Log("Boss当前血量：" + info.CurBossHP);
            Debug.Log("Boss血量总和：" + cfg.Hp);
        }
    }
    
    [Event("LoadUIBoss")]
    public class LoadUIBoss:AEvent
    {
        public override void Run()
        {
            // The window is created under the name UIBoss, the name other code uses to find it.
            var ui = UIFactory<UIBossComponent>.Create("UIBoss");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
            
        }
    }
    

    [Event("UpdateHitBoss")]
    public class UpdateHitBoss : AEvent
    {
        public override void Run()
        {
            UIBossComponent uiBossComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>();
            uiBossComponent.HitBoss();
        }
    }

    [Event("UpdateSkillBoss")]
    public class UpdateSkillBoss : AEvent
    {
        public override void Run()
        {
            UIBossComponent uiBossComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>();
            uiBossComponent.SkillBoss();
        }
    }


    [Event("UpdateBossID")]
    public class UpdateBossID : AEvent
    {
        public override void Run()
        {
            UIBossComponent uiBossComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>();
            uiBossComponent.UpdateBoss();
            // A boss change is redrawn on both the boss window and UIHome, so both must be open
            // when this event runs.
            UIHomeComponent homeComponent = Game.Scene.GetComponent<UIComponent>().Get("UIHome").GetComponent<UIHomeComponent>();
            homeComponent.UpdateBoss();
            
        }
    }

    [Event("UpdateBossHP")]
    public class UpdateBossHP : AEvent<long>
    {
        public override void Run(long damage)
        {
            UIBossComponent uiBossComponent = Game.Scene.GetComponent<UIComponent>().Get("UIBoss").GetComponent<UIBossComponent>();
            uiBossComponent.UpdateHP(damage);
            
        }
    }
    
    
}
