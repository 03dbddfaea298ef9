using System.Security.AccessControl;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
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
	[ObjectSystem]
	public class UIHomeComponentUpdateSystem : UpdateSystem<UIHomeComponent>
	{
		public override void Update(UIHomeComponent self)
		{
			self.Update();
		}
	}
}
