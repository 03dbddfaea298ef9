using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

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
    public class UIXXBagComponent : Component
    {
        public void Awake()
        {
            ReferenceCollector rc = this.GetParent<UI>().GameObject.GetComponent<ReferenceCollector>();
            Transform godGird = rc.Get<GameObject>("Dec").gameObject.transform;

            Local_XiuWei local_XiuWei = Game.Scene.GetComponent<LocalXXComponent>().Get();
            ConfigComponent component = Game.Scene.GetComponent<ConfigComponent>();
            int imgIndex = 0;
            // One Text child of Dec per entry in gods, in enumeration order, so Dec needs at least
            // as many children as there are entries. Each line reads "name * count".
            foreach (var god in local_XiuWei.gods)
            {
                HeChengCfg cfg = component.Get(typeof(HeChengCfg), god.Key) as HeChengCfg;
                Text txt = godGird.GetChild(imgIndex++).transform.GetComponent<Text>();

                txt.text = cfg.Name + " * " + god.Value;
                txt.gameObject.SetActive(true);
            }

            // Closing goes through the UninstallUIXXBag event.
            Button closeBtn = rc.Get<GameObject>("Close").GetComponent<Button>();
            closeBtn.onClick.Add(() => {
                Game.EventSystem.Run("UninstallUIXXBag");
            });
        }
    }
}
