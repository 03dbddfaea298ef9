namespace ETModel
{
    public static class AssetBundleHelper
    {
        /// <summary>
        /// Asset name to bundle name: "UIMenu" gives "uimenu.unity3d".
        /// </summary>
        public static string StringToAB(this string name)
        {
            return (name + ".unity3d").ToLower();
        }
    }
}
