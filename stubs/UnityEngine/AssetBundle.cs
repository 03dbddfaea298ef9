// Stand-in for Unity's UnityEngine.AssetBundle: a bundle is a folder, each file one asset named by the file name without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.U2D;

namespace UnityEngine
{
    /// <summary>
    /// Assets by extension: .prefab (GameObject tree in JSON), .txt (TextAsset), .spriteatlas (JSON list of
    /// sprite names), .png (Texture), .ogg (AudioClip). Each asset is read once and then shared.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private bool unloaded;

        private AssetBundle(string folderPath)
        {
            this.name = Path.GetFileName(folderPath.TrimEnd('/', '\\'));
            string[] paths = Directory.GetFiles(folderPath);
            Array.Sort(paths, StringComparer.Ordinal);
            foreach (string path in paths)
            {
                string assetName = Path.GetFileNameWithoutExtension(path);
                if (!this.files.ContainsKey(assetName) && KindOf(path) != null)
                {
                    this.files.Add(assetName, path);
                }
            }
        }

        /// <summary>
        /// The bundle in that folder, or null when the folder is missing.
        /// </summary>
        public static AssetBundle LoadFromFile(string folderPath)
        {
            return Directory.Exists(folderPath) ? new AssetBundle(folderPath) : null;
        }

        /// <summary>
        /// The asset of that name (any letter case), or null.
        /// </summary>
        public Object LoadAsset(string name)
        {
            if (this.unloaded || name == null)
            {
                return null;
            }
            Object asset;
            if (this.loaded.TryGetValue(name, out asset))
            {
                return asset;
            }
            string path;
            if (!this.files.TryGetValue(name, out path))
            {
                return null;
            }
            asset = this.Read(path);
            this.loaded[name] = asset;
            return asset;
        }

        /// <summary>
        /// Closes the bundle; with true the assets read from it are destroyed as well.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in this.loaded.Values)
                {
                    DestroyImmediate(asset);
                }
            }
            this.loaded.Clear();
            this.unloaded = true;
        }

        private static string KindOf(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".prefab":
                    return "prefab";
                case ".txt":
                    return "text";
                case ".spriteatlas":
                    return "atlas";
                case ".png":
                    return "texture";
                case ".ogg":
                    return "audio";
                default:
                    return null;
            }
        }

        private Object Read(string path)
        {
            string assetName = Path.GetFileNameWithoutExtension(path);
            Object asset;
            switch (KindOf(path))
            {
                case "prefab":
                    asset = PrefabReader.Read(File.ReadAllText(path), assetName, this.LoadAsset);
                    break;
                case "text":
                    asset = new TextAsset(File.ReadAllText(path));
                    break;
                case "atlas":
                    asset = new SpriteAtlas(JsonSerializer.Deserialize<List<string>>(File.ReadAllText(path)));
                    break;
                case "texture":
                    asset = new Texture();
                    break;
                default:
                    asset = new AudioClip();
                    break;
            }
            if (!(asset is GameObject))
            {
                asset.name = assetName;
            }
            return asset;
        }
    }
}
