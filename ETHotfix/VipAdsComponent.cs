using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class VipAdsComponentAwakeSystem : AwakeSystem<VipAdsComponent>
    {
        public override void Awake(VipAdsComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Ad-free privilege: when Check passes, rewards are granted without an ad. Only Set grants it
    /// (after a redeemed VIP code); it is saved as "True" under this type's full name.
    /// </summary>
    public class VipAdsComponent : Component
    {
        private bool isVip;

        public void Awake()
        {
            isVip = string.Equals(Game.Scene.GetComponent<BinaryComponent>().Load(typeof(VipAdsComponent).FullName), "True");
        }

        public bool Check()
        {
            return isVip;
        }

        public void Set()
        {
            isVip = true;
            Game.Scene.GetComponent<BinaryComponent>().Save(typeof(VipAdsComponent).FullName, isVip.ToString());
        }
    }
}
