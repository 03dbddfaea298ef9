namespace ETModel
{
    /// <summary>
    /// Model-layer singletons, each built on first access.
    /// </summary>
    public static class Game
    {
        private static Scene scene;
        public static Scene Scene
        {
            get
            {
                return scene ?? (scene = new Scene());
            }
        }

        private static Hotfix hotfix;
        public static Hotfix Hotfix
        {
            get
            {
                return hotfix ?? (hotfix = new Hotfix());
            }
        }

        /// <summary>
        /// Disposes the scene (and with it every model component) and forgets both, so that the
        /// next access starts afresh.
        /// </summary>
        public static void Close()
        {
            scene?.Dispose();
            scene = null;
            hotfix = null;
        }
    }
}
