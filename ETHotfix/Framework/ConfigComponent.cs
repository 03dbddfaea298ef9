using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [ObjectSystem]
    public class ConfigComponentAwakeSystem : AwakeSystem<ConfigComponent>
    {
        public override void Awake(ConfigComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Every ClientH config table, read at Awake from the loaded config.unity3d bundle and kept by
    /// row type.
    /// </summary>
    public class ConfigComponent : Component
    {
        private readonly Dictionary<Type, ICategory> categories = new Dictionary<Type, ICategory>();

        /// <summary>
        /// A table that cannot be read is logged and left empty, so the others still load.
        /// </summary>
        public void Awake()
        {
            this.categories.Clear();
            ResourcesComponent resourcesComponent = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            foreach (Type type in EventSystem.GetTypes())
            {
                if (type.IsAbstract || !typeof(ICategory).IsAssignableFrom(type))
                {
                    continue;
                }
                object[] attributes = type.GetCustomAttributes(typeof(ConfigAttribute), false);
                if (attributes.Length == 0 || !((ConfigAttribute)attributes[0]).Type.HasFlag(AppType.ClientH))
                {
                    continue;
                }
                ICategory category = (ICategory)Activator.CreateInstance(type);
                this.categories[category.ConfigType] = category;
                string name = category.ConfigType.Name;
                try
                {
                    TextAsset textAsset = (TextAsset)resourcesComponent.GetAsset("config.unity3d", name);
                    category.Load(textAsset.text);
                }
                catch (Exception e)
                {
                    Log.Error($"config {name}: {e}");
                }
            }
        }

        /// <summary>
        /// Null when the table or the id is missing.
        /// </summary>
        public IConfig Get(Type type, int id)
        {
            if (!this.categories.TryGetValue(type, out ICategory category))
            {
                return null;
            }
            return category.Get(id);
        }

        /// <summary>
        /// The rows in file order; empty for an unknown table.
        /// </summary>
        public IConfig[] GetAll(Type type)
        {
            if (!this.categories.TryGetValue(type, out ICategory category))
            {
                return new IConfig[0];
            }
            return category.GetAll();
        }
    }
}
