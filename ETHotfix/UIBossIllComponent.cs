/*
 * Shows every boss config in a circular scroll list, with a detail button and an attack button in
 * each row. The scroll view calls BossCallBack to fill each cell it shows, so the config array
 * must be loaded before ShowList. Choosing a boss that is not the current one resets the stored
 * boss HP to that boss's full Hp and makes it current. The close button fires an event that
 * removes the window and unloads its bundle.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIBossIllComponentAwakeSystem : AwakeSystem<UIBossIllComponent>
    {
        public override void Awake(UIBossIllComponent self)
        {
            self.Awake();
        }
    }



    public class UIBossIllComponent : Component
    {

        private UICircularScrollView bossView;
        private IConfig[] bossCfg;

        private Button closeBtn;
        public void Awake()
        {
            ReferenceCollector rc = GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

            bossView = rc.Get<GameObject>("ScrollView").GetComponent<UICircularScrollView>();
            closeBtn = rc.Get<GameObject>("Close").GetComponent<Button>();

            // The callback is set before ShowList, which asks for as many cells as there are boss
            // configs.
            bossView.Init(BossCallBack);

            bossCfg = Game.Scene.GetComponent<ConfigComponent>().GetAll(typeof(BossCfg));

            bossView.ShowList(bossCfg.Length);

            ActionHelper.Add(closeBtn.onClick, () =>
            {
                Game.EventSystem.Run("UninstallUIBossIll");
            });
        }

        private void BossCallBack(GameObject cell, int idx)
        {
            // idx is treated as starting at 1, so cell 1 shows bossCfg[0].
            BossCfg cfg = bossCfg[idx - 1] as BossCfg;

            Image bossIcon = cell.transform.Find("BossIcon").GetComponent<Image>();
            bossIcon.sprite = ImageFactory.Create(cfg.Alats, cfg.BossIco);
           
            Text bossNameTex = cell.transform.Find("Image/BossNameTex").GetComponent<Text>();
            bossNameTex.text = cfg.BossName;
            

            Text bossMoneyTex = cell.transform.Find("Image/BossMoneyTex").GetComponent<Text>();
            bossMoneyTex.text = "+" + cfg.GetMoeny;

            Button tipBtn = cell.transform.Find("TipBtn").GetComponent<Button>();
            // Listeners are cleared before adding so that a cell filled again keeps only the
            // handler for its current boss.
            tipBtn.onClick.RemoveAllListeners();
            ActionHelper.Add(tipBtn.onClick, () =>
            {
                Game.EventSystem.Run("LoadUIBossView", cfg.Id);
            });

            
            Button attackBtn = cell.transform.Find("AttackBtn").GetComponent<Button>();
            attackBtn.onClick.RemoveAllListeners();
            GameObject nobtn = cell.transform.Find("NoBtn").gameObject;
            // When CheckAtk returns true, the attack button is hidden and NoBtn is shown in its
            // place.
            bool active = Game.Scene.GetComponent<LocalPlayerComponent>().CheckAtk(cfg.Id);

            attackBtn.gameObject.SetActive(!active);
            nobtn.SetActive(active);
            

            ActionHelper.Add(attackBtn.onClick, () =>
            {
                AtkClick(cfg);
            });
        }

        private void AtkClick(BossCfg cfg)
        {
            Local_PlayInfo info =  Game.Scene.GetComponent<LocalPlayerComponent>().Get();

            // Picking the boss already in progress only shows a message, so its remaining HP is
            // not reset.
            if (info.CurBossID == cfg.Id)
            {
                Game.EventSystem.Run("ShowDig", "当前正在狙杀此Boss");
                return;
            }

            // HP is set to the new boss's full Hp before the id changes.
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_ResetHP(cfg.Hp);
            Game.Scene.GetComponent<LocalPlayerComponent>().ChangePlay_BossID(cfg.Id);
        }

    }


    [Event("LoadUIBossIll")]
    public class LoadUIBossIll:AEvent
    {
        public override void Run()
        {
            var ui = UIFactory<UIBossIllComponent>.Create("UIBossIll");
            Game.Scene.GetComponent<UIComponent>().Add(ui);
        }
    }


    [Event("UninstallUIBossIll")]
    public class UninstallUIBossIll:AEvent
    {
        public override void Run()
        {
            Game.Scene.GetComponent<UIComponent>().Remove("UIBossIll");
            ResourcesComponent resources = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            // After the window is removed, the bundle named after it is unloaded.
            resources.UnloadBundle(AssetBundleHelper.StringToAB("UIBossIll"));
        }
    }

    


}
