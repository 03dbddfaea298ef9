/*
 * Fills and closes a panel that describes one boss. Awake caches the panel's widgets through the
 * ReferenceCollector, publishes the instance as Instance and makes the close button raise
 * "UninstallUIBossView". Open then writes the image, name and description from the BossCfg row for
 * the given id.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIBossViewComponentAwakeSystem : AwakeSystem<UIBossViewComponent>
    {
        /// <summary>
        /// Runs when the component is created and passes control to the instance's own Awake.
        /// </summary>
        public override void Awake(UIBossViewComponent self)
        {
            self.Awake();
        }
    }
    public class UIBossViewComponent : Component
    {
        private Image bossImg;
        private Text nameTex;
        private Text getTex;
        private Text descTex;
        private Button close;
        /// <summary>
        /// Set in Awake; other code opens the panel through it. Holds the most recently awakened
        /// instance.
        /// </summary>
        public static UIBossViewComponent Instance;
        /// <summary>
        /// Must run before Open, because it caches the widgets that Open writes to.
        /// </summary>
        public void Awake()
        {
            Instance = this;
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();

            this.bossImg = rc.Get<GameObject>("BossImg").GetComponent<Image>();
            this.nameTex = rc.Get<GameObject>("BossName").GetComponent<Text>();
            this.getTex = rc.Get<GameObject>("GetTex").GetComponent<Text>();
            this.descTex = rc.Get<GameObject>("Dec").GetComponent<Text>();
            this.close = rc.Get<GameObject>("Close").GetComponent<Button>();

            ActionHelper.Add(this.close.onClick,()=>
            {
                Game.EventSystem.Run("UninstallUIBossView");
            });
        }

        public void Open(int bossId)
        {
            // Expects bossId to match a BossCfg row; the result of the cast is used without a
            // check.
            BossCfg cfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof (BossCfg), bossId) as BossCfg;
            this.bossImg.sprite = ImageFactory.Create(cfg.Alats, cfg.BossIco);
            this.nameTex.text = cfg.BossName;
            this.descTex.text = cfg.BossDescribe;
        }
    }
}
