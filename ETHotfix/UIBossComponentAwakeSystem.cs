/*
 * Registers an awake system that forwards the component's awake to its Awake method.
 */
using ETModel;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	[ObjectSystem]
	public class UIBossComponentAwakeSystem : AwakeSystem<UIBossComponent>
	{
		public override void Awake(UIBossComponent self)
		{
			self.Awake();
		}
	}
}
