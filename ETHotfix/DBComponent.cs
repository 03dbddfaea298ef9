using System.Collections.Generic;
using DragonBones;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [ObjectSystem]
    public class DBComponentAwakeSystem : AwakeSystem<DBComponent>
    {
        public override void Awake(DBComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// DragonBones armatures shown in turn under different parents, such as the menu's tab
    /// highlight. Each is built once from bundle name.unity3d, asset name, and then reused.
    /// </summary>
    public class DBComponent : Component
    {
        public static DBComponent Instance;

        private readonly Dictionary<string, GameObject> armatures = new Dictionary<string, GameObject>();

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Moves armature name under parent at its origin, shows it, and loops its "Sprite"
        /// animation.
        /// </summary>
        public void ChangeParent(string name, Transform parent)
        {
            if (!armatures.TryGetValue(name, out GameObject armature))
            {
                ResourcesComponent resources = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
                resources.LoadBundle(name.StringToAB());
                armature = UnityEngine.Object.Instantiate(resources.GetAsset(name.StringToAB(), name) as GameObject);
                armatures.Add(name, armature);
            }
            armature.transform.SetParent(parent);
            armature.transform.localPosition = Vector3.zero;
            armature.SetActive(true);
            armature.GetComponent<UnityArmatureComponent>().animation.Play("Sprite", -1);
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (KeyValuePair<string, GameObject> armature in armatures)
            {
                UnityEngine.Object.DestroyImmediate(armature.Value);
                ETModel.Game.Scene.GetComponent<ResourcesComponent>()?.UnloadBundle(armature.Key.StringToAB());
            }
            armatures.Clear();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
