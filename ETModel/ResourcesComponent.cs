using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Loads asset bundles from Application.streamingAssetsPath, counting loads per bundle.
    /// Bundle and asset names are case-insensitive.
    /// </summary>
    public sealed class ResourcesComponent : Component
    {
        private sealed class Bundle
        {
            public AssetBundle AssetBundle;
            public int Count;
        }

        private readonly Dictionary<string, Bundle> bundles = new Dictionary<string, Bundle>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads the bundle, or counts one more load of it. Throws if there is no such bundle.
        /// </summary>
        public void LoadBundle(string bundleName)
        {
            if (this.bundles.TryGetValue(bundleName, out Bundle bundle))
            {
                bundle.Count++;
                return;
            }
            string lowerName = bundleName.ToLower();
            AssetBundle assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, lowerName));
            if (assetBundle == null)
            {
                throw new Exception($"asset bundle not found: {lowerName}");
            }
            this.bundles.Add(lowerName, new Bundle { AssetBundle = assetBundle, Count = 1 });
        }

        /// <summary>
        /// Counts one load off; the last one unloads the bundle. Assets already handed out stay valid.
        /// </summary>
        public void UnloadBundle(string bundleName)
        {
            if (!this.bundles.TryGetValue(bundleName, out Bundle bundle))
            {
                return;
            }
            if (--bundle.Count > 0)
            {
                return;
            }
            this.bundles.Remove(bundleName);
            bundle.AssetBundle.Unload(false);
        }

        /// <summary>
        /// An asset of a loaded bundle. Throws if the bundle is not loaded or has no such asset.
        /// </summary>
        public UnityEngine.Object GetAsset(string bundleName, string assetName)
        {
            if (!this.bundles.TryGetValue(bundleName, out Bundle bundle))
            {
                throw new Exception($"asset bundle not loaded: {bundleName.ToLower()}");
            }
            UnityEngine.Object asset = bundle.AssetBundle.LoadAsset(assetName);
            if (asset == null)
            {
                throw new Exception($"asset not found: {bundleName.ToLower()}/{assetName}");
            }
            return asset;
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (Bundle bundle in this.bundles.Values)
            {
                bundle.AssetBundle.Unload(false);
            }
            this.bundles.Clear();
        }
    }
}
