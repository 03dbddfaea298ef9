/*
 * FontsComponent loads one asset bundle through the model scene's ResourcesComponent when it
 * awakes; the awake system only forwards to its Awake.
 */
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class FontsComponentAwakeSystem : AwakeSystem<FontsComponent>
	{
		public override void Awake(FontsComponent self)
		{
			self.Awake();
		}
	}

    /// <summary>
    /// 字体读取组件
    /// </summary>
    public class FontsComponent : Component
	{
	    /// <summary>
	    /// Public, static and not readonly, so the bundle name can be changed before Awake builds
	    /// the Fonts.unity3d name from it.
	    /// </summary>
	    public static string Fonts_NAME = "Fonts";


        public void Awake()
        {
            ResourcesComponent resourcesComponent = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
            resourcesComponent.LoadBundle(Fonts_NAME + ".unity3d");

        }
    }
}
