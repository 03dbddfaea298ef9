// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas: a list of sprite names, each a blank placeholder sprite.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        internal SpriteAtlas(IEnumerable<string> names)
        {
            foreach (string spriteName in names)
            {
                this.sprites[spriteName] = new Sprite { name = spriteName };
            }
        }

        /// <summary>
        /// The sprite of that name, or null when the atlas does not list it.
        /// </summary>
        public Sprite GetSprite(string name)
        {
            Sprite sprite;
            this.sprites.TryGetValue(name, out sprite);
            return sprite;
        }
    }
}
