using System;
using UnityEngine.UI;

namespace ETModel
{
    public static class ActionHelper
    {
        /// <summary>
        /// Adds a click listener; onClick.RemoveAllListeners() removes it again.
        /// </summary>
        public static void Add(this Button.ButtonClickedEvent buttonClickedEvent, Action action)
        {
            buttonClickedEvent.AddListener(() => action());
        }
    }
}
