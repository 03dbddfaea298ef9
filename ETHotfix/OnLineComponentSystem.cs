/*
 * Runs a timed-reward panel. The awake system builds one OnLineItem per grid child, numbering
 * tiers from 1, and reads the start time once from LocalOnLineComponent; the update system
 * refreshes the online-time label every frame through BinaryComponent.GetOnLine. Each item holds
 * its tier's required time, shows whether it was claimed, and on click checks the claimed flag and
 * elapsed time before marking the tier through LocalOnLineComponent.Set and paying through
 * LocalPlayerComponent. The close button raises UninstallUIOnLine.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class OnLineComponentAwakeSystem : AwakeSystem<OnLineComponent>
	{
		public override void Awake(OnLineComponent self)
		{
			self.Awake();
		}
	}

	[ObjectSystem]
	public class OnLineComponentUpdateSystem : UpdateSystem<OnLineComponent>
	{
		public override void Update(OnLineComponent self)
		{
			self.Update();
		}
	}

	public class OnLineComponent:Component
	{
        private OnLineItem[] items;

        private Text timeTex;

        private BinaryComponent component;

        /// <summary>
        /// Read once in Awake, so the label keeps measuring from this value for the life of the
        /// view.
        /// </summary>
        private long startTime;

        public void Awake()
        {
            this.component = Game.Scene.GetComponent<BinaryComponent>();

            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Transform _grid = rc.Get<GameObject>("grid").transform;
            this.timeTex = rc.Get<GameObject>("timeTex").GetComponent<Text>();

            // The item count follows the grid's child count; only tiers 1 to 6 have thresholds and
            // rewards.
            items = new OnLineItem[_grid.childCount];
            for (int i = 0; i < _grid.childCount; ++i)
            {
                items[i] = new OnLineItem(_grid.GetChild(i).gameObject, i);
            }

            this.startTime = Game.Scene.GetComponent<LocalOnLineComponent>().GetStartTime();

            Button closeBtn = rc.Get<GameObject>("Close").GetComponent<Button>();
            ActionHelper.Add(closeBtn.onClick, () =>
            {
                Game.EventSystem.Run("UninstallUIOnLine");
            });
        }

        /// <summary>
        /// Called every frame by the update system, so the text is rebuilt each frame.
        /// </summary>
        public void Update()
        {
            this.timeTex.text = this.component.GetOnLine(this.startTime);
        }

        private class OnLineItem
        {
            /// <summary>
            /// Overlay shown while the tier's required time has not been reached.
            /// </summary>
            private GameObject sel;

            /// <summary>
            /// 1-based: child index 0 becomes tier 1.
            /// </summary>
            private int tier;

            private LocalOnLineComponent component;

            /// <summary>
            /// Added to the stored start time to get the moment this tier unlocks; set by Init.
            /// </summary>
            private long requiredTime;

            private Text countTex;

            public OnLineItem(GameObject gameObject, int index)
            {
                this.tier = index + 1;

                Button btn = gameObject.GetComponent<Button>();
                ActionHelper.Add(btn.onClick, Reward);

                this.countTex = gameObject.transform.Find("Count").GetComponent<Text>();
                this.sel = gameObject.transform.Find("sel").gameObject;

                this.component = Game.Scene.GetComponent<LocalOnLineComponent>();

                // Init comes last because it reads countTex, sel and component, which are all
                // assigned above.
                this.Init();
            }

            public void Init()
            {
                // Thresholds share GetTime's units; a tier beyond 6 keeps requiredTime 0, so it is
                // reached at once and its switch below grants nothing.
                switch (this.tier)
                {
                    case 1:
                        this.requiredTime = 60;
                        break;
                    case 2:
                        this.requiredTime = 300;
                        break;
                    case 3:
                        this.requiredTime = 600;
                        break;
                    case 4:
                        this.requiredTime = 1800;
                        break;
                    case 5:
                        this.requiredTime = 3600;
                        break;
                    case 6:
                        this.requiredTime = 10800;
                        break;
                }

                // A claimed tier only changes its label; sel keeps whatever state the last
                // unclaimed Init gave it.
                if (this.component.Get(this.tier))
                {
                    this.countTex.text = "已领取";
                }
                else
                {
                    // Example: with start 1000, tier 3 needs 600, so it unlocks once GetTime
                    // reaches 1600. This check runs only when Init is called, so sel doesn't
                    // change on its own while the panel stays open.
                    bool isReach = Game.Scene.GetComponent<BinaryComponent>().GetTime() >= this.component.GetStartTime() + this.requiredTime;
                    this.sel.gameObject.SetActive(!isReach);
                }
            }

            private void Reward()
            {
                // A claimed tier returns at once, so repeat clicks pay nothing more.
                if (this.component.Get(this.tier))
                    return;
                // Nothing is granted before the tier's online time is reached.
                if (Game.Scene.GetComponent<BinaryComponent>().GetTime() < this.component.GetStartTime() + this.requiredTime)
                    return;

                // The tier is marked claimed before anything is paid.
                this.component.Set(this.tier);

                string message = "";
                LocalPlayerComponent player = Game.Scene.GetComponent<LocalPlayerComponent>();
                // Tiers 1 to 4 pay gold through ChangePlay_Gold and tiers 5 and 6 pay through
                // ChangePlay_Dis, each with a matching message; e.g. tier 2 pays 150000.
                switch (this.tier)
                {
                    case 1:
                        message = "获得灵石 * 3W";
                        player.ChangePlay_Gold(30000);
                        break;
                    case 2:
                        message = "获得灵石 * 15W";
                        player.ChangePlay_Gold(150000);
                        break;
                    case 3:
                        message = "获得灵石 * 30W";
                        player.ChangePlay_Gold(300000);
                        break;
                    case 4:
                        message = "获得灵石 * 50W";
                        player.ChangePlay_Gold(500000);
                        break;
                    case 5:
                        message = "获得仙石 * 2888";
                        player.ChangePlay_Dis(2888);
                        break;
                    case 6:
                        message = "获得仙石 * 18888";
                        player.ChangePlay_Dis(18888);
                        break;
                }

                // Init then sees the claimed flag and relabels the count text before the message
                // is shown.
                this.Init();

                Game.EventSystem.Run<string>("ShowDig", message);
            }
        }
    }
}
