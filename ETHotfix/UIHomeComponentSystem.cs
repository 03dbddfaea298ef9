using UnityEngine;
using UnityEngine.UI;
using ETModel;
using DragonBones;

namespace ETHotfix
{
	// 主界面
	/// <summary>
	/// Framework hooks: Awake on creation, and Update once per frame.
	/// </summary>
	[ObjectSystem]
	public class UIHomeComponentAwakeSystem : AwakeSystem<UIHomeComponent>
	{
		public override void Awake(UIHomeComponent self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// Called by the framework every frame; it only forwards to UIHomeComponent.Update.
	/// </summary>
	[ObjectSystem]
	public class UIHomeComponentUpdateSystem : UpdateSystem<UIHomeComponent>
	{
		public override void Update(UIHomeComponent self)
		{
			self.Update();
		}
	}
}
