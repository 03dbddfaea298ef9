using UnityEngine;

namespace ETHotfix
{
    [ETModel.ObjectSystem]
    public class UIAwakeSystem : AwakeSystem<UI, string, GameObject>
    {
        public override void Awake(UI self, string name, GameObject gameObject)
        {
            self.Awake(name, gameObject);
        }
    }

    /// <summary>
    /// One screen: an instantiated prefab root plus the components that drive it.
    /// </summary>
    public sealed class UI : Entity
    {
        /// <summary>
        /// The key in UIComponent; also the prefab and bundle name.
        /// </summary>
        public string Name { get; private set; }

        public void Awake(string name, GameObject gameObject)
        {
            this.Name = name;
            this.GameObject = gameObject;
        }

        public void Show()
        {
            this.GameObject.SetActive(true);
        }

        public void Hide()
        {
            this.GameObject.SetActive(false);
        }

        /// <summary>
        /// Disposes the components first, then destroys the GameObject.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            if (this.GameObject != null)
            {
                UnityEngine.Object.DestroyImmediate(this.GameObject);
            }
        }
    }
}
