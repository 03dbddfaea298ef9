/*
 * Holds the hotfix layer's shared EventSystem, Scene and ObjectPool, each created on first access,
 * with the scene and pool named ClientH. Close disposes the scene and then the pool and nulls all
 * three fields, so the next access builds fresh instances instead of returning disposed ones.
 */
namespace ETHotfix
{
    public static class Game
    {
        static EventSystem eventSystem;
        public static EventSystem EventSystem
        {
            get
            {
                return eventSystem ?? (eventSystem = new EventSystem());
            }
        }

        static Scene scene;
        public static Scene Scene
        {
            get
            {
                if (scene != null)
                {
                    return scene;
                }
                scene = new Scene()
                {
                    Name = "ClientH"
                };
                return scene;
            }
        }

        static ObjectPool objectPool;
        public static ObjectPool ObjectPool
        {
            get
            {
                if (objectPool != null)
                {
                    return objectPool;
                }
                objectPool = new ObjectPool()
                {
                    Name = "ClientH"
                };
                return objectPool;
            }
        }

        public static void Close()
        {
            scene?.Dispose();
            scene = null;
            objectPool?.Dispose();
            objectPool = null;
            // The event system is only dropped, not disposed; a later EventSystem access creates a
            // new one.
            eventSystem = null;
        }
    }
}
