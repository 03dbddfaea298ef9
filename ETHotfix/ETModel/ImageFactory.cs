/*
 * Loads sprite atlases and textures from asset bundles and caches them in static dictionaries that
 * are never emptied. LoadAtlas must run before the sprite Create overload, because that overload
 * only reads assets from bundles that are already loaded, while the texture overload loads its own
 * bundle. Each atlas or texture is fetched from ResourcesComponent once per name, and later calls
 * are served from the cache.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

namespace ETModel
{
    public static class ImageFactory
    {
        /// <summary>
        /// Keyed by the atlasName passed to Create, not by bundle name.
        /// </summary>
        private static Dictionary<string, SpriteAtlas> _atlas = new Dictionary<string, SpriteAtlas>();
        /// <summary>
        /// This field and the next two are public and mutable. Create's switch compares against
        /// string literals equal to their initial values.
        /// </summary>
        public static string Common = "Common";
        public static string Skill = "Skill";
        public static string Goods = "Goods";

        private static Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        /// <summary>
        /// Loads every atlas bundle that Create reads from; each call loads all six again.
        /// </summary>
        public static void LoadAtlas()
        {
            var res = Game.Scene.GetComponent<ResourcesComponent>();
            res.LoadBundle("bossAlats.unity3d");
            res.LoadBundle("commonAlats.unity3d");
            res.LoadBundle("EqAlats.unity3d");
            res.LoadBundle("GoodsAlats.unity3d");
            res.LoadBundle("SkiiAlats.unity3d");
            res.LoadBundle("XiuxianAlats.unity3d");
        }

        public static Sprite Create(string  atlasName,string spriteName)
        {
            // Only the first request for a name touches the bundle; later requests go straight to
            // the cache.
            if (!_atlas.ContainsKey(atlasName))
            {
                GameObject go;
                switch (atlasName)
                {
                    case "Skill":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("SkiiAlats.unity3d", "SkiiAlats");
                        // The SpriteAtlas is taken from the bundle's GameObject using the same
                        // name that keys the cache.
                        _atlas.Add(Skill, GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    case "PlayerEq":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("EqAlats.unity3d", "EqAlats");
                        _atlas.Add("PlayerEq", GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    case "Goods":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("GoodsAlats.unity3d", "GoodsAlats");
                        _atlas.Add("Goods", GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    case "Common":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("commonAlats.unity3d", "commonAlats");
                        _atlas.Add("Common", GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    case "Boss_Alats_01":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("bossAlats.unity3d", "bossAlats");
                        _atlas.Add("Boss_Alats_01", GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    case "Xiuxian":
                        go = (GameObject)Game.Scene.GetComponent<ResourcesComponent>().GetAsset("XiuxianAlats.unity3d", "XiuxianAlats");
                        _atlas.Add("Xiuxian", GameObjectHelper.Get<SpriteAtlas>(go, atlasName));
                        break;
                    // An unknown name adds no entry, so the dictionary lookup below throws
                    // KeyNotFoundException.
                    default:
                        break;
                }
            }
            // Returns whatever SpriteAtlas.GetSprite gives, which is null when spriteName is not in
            // the atlas.
            return _atlas[atlasName].GetSprite(spriteName);
        }

        /// <summary>
        /// The bundle name comes from AssetBundleHelper.StringToAB. If the asset is not a Texture,
        /// the "as" cast yields null, and that null is cached as well.
        /// </summary>
        public static Texture Create(string textureName)
        {
            if (!_textures.TryGetValue(textureName, out Texture texture))
            {
                var res = Game.Scene.GetComponent<ResourcesComponent>();
                res.LoadBundle(AssetBundleHelper.StringToAB(textureName));
                texture = res.GetAsset(AssetBundleHelper.StringToAB(textureName), textureName) as Texture;

                _textures.Add(textureName, texture);
            }
            return texture;
        }
    }
}
