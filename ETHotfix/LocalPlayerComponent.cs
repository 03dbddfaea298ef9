/*
 * Owns the player's Local_PlayInfo, which holds currencies, boss progress, levels and counters.
 * Awake restores it from BinaryComponent or fills in starting values, and Update writes it back
 * every 11th frame. Other components read it with Get and change it through the ChangePlay_
 * methods. Gold, diamond, boss and level changes also raise update events. Level, fight-level and
 * boss ids are used as keys into RoleLvCfg, ZhanLiCfg and BossCfg.
 */
using ETModel;


namespace ETHotfix
{
    [ObjectSystem]
    public class LocalPayerComponentAwakeSystem : AwakeSystem<LocalPlayerComponent>
    {
        public override void Awake(LocalPlayerComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class LocalPayerComponentUpdateSystem : UpdateSystem<LocalPlayerComponent>
    {
        public override void Update(LocalPlayerComponent self)
        {
            self.Update();
        }
    }

    public class LocalPlayerComponent : Component
    {
        private Local_PlayInfo localPlay;
        private BinaryComponent component;
        
        public void Awake()
        {
            component = Game.Scene.GetComponent<BinaryComponent>();
            string tempstr = component.Load(typeof(Local_PlayInfo).FullName);
            if (string.IsNullOrEmpty(tempstr))
            {
                localPlay = new Local_PlayInfo();
                // The PlayerID is the client clock time at first creation, stored as text.
                localPlay.PlayerID = TimeHelper.ClientNow().ToString();
                localPlay.DiamondsCount = 0;
                localPlay.GoldCount = 0;
                // The boss, Lv and ZhanLiLV values are config keys, and the increments in
                // ChangePlay_LV and FightLv move to the next key. A new record is not saved until
                // the first Update frame that passes the modulo test.
                localPlay.MaxBossID = localPlay.CurBossID = 11000001;
                localPlay.CurBossHP = 100000000;
                localPlay.Lv = 70000001;
                localPlay.NewGift = false;
                localPlay.XiuWei = 0;
                localPlay.ZhanLiLV = 61000001;
                localPlay.AdsCount = 0;
            }
            else
            {
                localPlay = new Local_PlayInfo(tempstr);
            }
        }

        public void Update()
        {
            // Saves whenever the frame count is a multiple of 11, so changes reach PlayerPrefs
            // within about 11 frames.
            if (UnityEngine.Time.frameCount % 11 == 0) component.Save(typeof(Local_PlayInfo).FullName, localPlay.ToString());
        }

        public Local_PlayInfo Get()
        {
            return localPlay;
        }

        public float GetJiNeng()
        {
            RoleLvCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(RoleLvCfg), localPlay.Lv) as RoleLvCfg;
            // The configured JiNeng is in tenths, so 25 gives 2.5.
            return cfg.JiNeng / 10f;
        }

        public float GetHitGold(long atk)
        {
            BossCfg bossCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(BossCfg), localPlay.CurBossID) as BossCfg;
            // Gold is proportional to the share of boss HP the hit removes. For example, atk 1000,
            // Hp 100000 and GetMoeny 500 give 1000 / 100000 * 500 = 5.
            return ((float)atk) / bossCfg.Hp * bossCfg.GetMoeny / 1f;
        }

        public bool FightLv()
        {
            ZhanLiCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(ZhanLiCfg), localPlay.ZhanLiLV) as ZhanLiCfg;
            // A level-up costs NxtXiuWei gold and needs at least that much. The deduction goes
            // through ChangePlay_Gold so "UpdateGold" fires, and the return value tells whether
            // the level rose.
            if (cfg.NxtXiuWei <= localPlay.GoldCount)
            {
                ChangePlay_Gold(cfg.NxtXiuWei * (-1));
                localPlay.ZhanLiLV++;
                return true;
            }
            return false;
        }

        public int GetFight()
        {
            ZhanLiCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(ZhanLiCfg), localPlay.ZhanLiLV) as ZhanLiCfg;
            return cfg.Atk;
        }
        public long GetGoldCount()
        {
            return localPlay.GoldCount;
        }

        public long GetDiamondsCount()
        {
            return localPlay.DiamondsCount;
        }

        public void ChangePlay_XiuWei(long count)
        {
            localPlay.XiuWei += count;
        }

        public void ChangePlay_Gold(long count)
        {
            localPlay.GoldCount += count;
            Game.EventSystem.Run("UpdateGold", localPlay.GoldCount);
        }

        public void ChangePlay_Dis(int count)
        {
            localPlay.DiamondsCount += count;
            Game.EventSystem.Run("UpdateDis", localPlay.DiamondsCount);
        }

        public void ChangePlay_BossID(int id)
        {
            localPlay.CurBossID = id;
            // MaxBossID only ever rises, so going back to an earlier boss keeps the furthest one
            // reached.
            localPlay.MaxBossID = localPlay.CurBossID > localPlay.MaxBossID ? localPlay.CurBossID : localPlay.MaxBossID;
            Game.EventSystem.Run("UpdateBossID");
        }

        public void ChangePlay_ResetHP(long hp)
        {
            localPlay.CurBossHP = hp;
        }

        public long ChangePlay_BossHP(int hp)
        {
            // The stored HP is reduced and returned, and the result is not clamped at zero.
            localPlay.CurBossHP -= hp;
            return localPlay.CurBossHP;
        }
        public void ChangePlay_LV()
        {
            localPlay.Lv++;
            Game.EventSystem.Run("UpdatePlayLV");
        }
        public bool CheckAtk(int id)
        {
            // An id above the furthest boss reached returns true.
            return id > localPlay.MaxBossID;
        }
        public void LingQu()
        {
            // Only the NewGift flag is set here.
            localPlay.NewGift = true;
        }

        public void Change_Ads()
        {
            // Only the counter rises here; saving happens through the periodic Update.
            localPlay.AdsCount++;
        }
    }
}
