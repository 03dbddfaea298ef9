using UnityEngine;

namespace ETModel
{
    public static class GameObjectHelper
    {
        /// <summary>
        /// The object stored under key in the ReferenceCollector on go, or null.
        /// </summary>
        public static T Get<T>(this GameObject go, string key) where T : class
        {
            return go.GetComponent<ReferenceCollector>().Get<T>(key);
        }
    }
}
