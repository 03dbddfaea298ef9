/*
 * Builds a view by name: it loads the bundle that StringToAB derives from the name, takes the
 * asset of the same name from it, instantiates that asset, wraps the copy in a UI entity and adds
 * a T component. Any exception is logged and null is returned, so callers get null when the bundle
 * or asset is missing.
 */
using ETModel;

namespace ETHotfix
{
    public static class UIFactory<T> where T : Component, new()
    {
        public static UI Create(string type)
        {
            try
            {
                ResourcesComponent resourcesComponent = ETModel.Game.Scene.GetComponent<ResourcesComponent>();
                resourcesComponent.LoadBundle(ETModel.AssetBundleHelper.StringToAB(type));
                // The cast throws if the asset isn't a GameObject, and that also ends in the catch
                // below.
                UnityEngine.GameObject bundleGameObject = (UnityEngine.GameObject) resourcesComponent.GetAsset(ETModel.AssetBundleHelper.StringToAB(type), type);
                UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(bundleGameObject);

                UI ui = ComponentFactory.Create<UI, string, UnityEngine.GameObject>(type, gameObject, false);
                ui.AddComponent<T>();

                return ui;
            }
            catch (System.Exception e)
            {
                Log.Error(e);
                return null;
            }
        }
    }
}
