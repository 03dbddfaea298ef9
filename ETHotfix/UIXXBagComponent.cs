using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    [ObjectSystem]
    public class UIXXBagComponentAwakeSystem : AwakeSystem<UIXXBagComponent>
    {
        public override void Awake(UIXXBagComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Cultivation bag list, filled once in Awake. Later changes to goods show only after the UI is
    /// created again.
    /// </summary>
    public class UIXXBagComponent : Component
    {

        public void Awake() 
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Transform dec = rc.Get<GameObject>("Dec").gameObject.transform;

            Local_XiuWei local = Game.Scene.GetComponent<LocalXXComponent>().Get();
            ConfigComponent cfg = Game.Scene.GetComponent<ConfigComponent>();

            int idx = 0;
            // One Text child of Dec per entry, in enumeration order. Dec needs at least as many
            // children as goods has entries, and unused children are left as authored. Each line
            // reads "name * count".
            foreach(var item in local.goods)
            {
                HeChengCfg heChengCfg = cfg.Get(typeof(HeChengCfg), item.Key) as HeChengCfg;
                Text text = dec.GetChild(idx++).transform.GetComponent<Text>();
                text.text = heChengCfg.Name + " * " + item.Value;
                text.gameObject.SetActive(true);
            }

            // Closing goes through the UninstallUIXXBag event.
            Button backBtn = rc.Get<GameObject>("Close").GetComponent<Button>();
            backBtn.onClick.Add(() =>
            {
                Game.EventSystem.Run("UninstallUIXXBag");
            });
        }
    }
}
