using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class UIBossViewComponentAwakeSystem : AwakeSystem<UIBossViewComponent>
	{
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
		private Text dc;
		private Button close;

		/// <summary>
		/// Holds the most recently awakened instance.
		/// </summary>
		public static UIBossViewComponent Instance;
		public void Awake()
		{
			Instance = this;
			ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
			bossImg = rc.Get<GameObject>("BossImg").GetComponent<Image>();
			nameTex = rc.Get<GameObject>("BossName").GetComponent<Text>();
			getTex = rc.Get<GameObject>("GetTex").GetComponent<Text>();
			dc = rc.Get<GameObject>("Dec").GetComponent<Text>();
			close = rc.Get<GameObject>("Close").GetComponent<Button>();

			// Closing goes through the UninstallUIBossView event rather than hiding the UI here.
			ActionHelper.Add(close.onClick, () => { Game.EventSystem.Run("UninstallUIBossView"); });

		}

        public void Open(int bossId)
		{
			// Fills image, name and description from the BossCfg row keyed by bossId.
			BossCfg bossCfg = Game.Scene.GetComponent<ConfigComponent>().Get(typeof(BossCfg), bossId) as BossCfg;
			bossImg.sprite = ImageFactory.Create(bossCfg.Alats, bossCfg.BossIco);
			nameTex.text = bossCfg.BossName;
			dc.text = bossCfg.BossDescribe;
		}
	}
}
