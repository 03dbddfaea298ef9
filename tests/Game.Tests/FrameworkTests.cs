/*
 * Exercises the ET framework pieces the game relies on, each test inside its own GameHost. It
 * covers named events dispatched through Game.EventSystem, a view built through UIFactory, the
 * ObjectPool's fetch and recycle order, config rows loaded from StreamingAssets, and bundle
 * reference counting in ResourcesComponent. Most tests first run a few frames so ETModel.Init has
 * built the scene before it is queried. The pool test starts an empty engine instead.
 */
using System.IO;
using System.Text.Json;

namespace Tests
{
    /// <summary>The ET framework as the game's start-up and views use it.</summary>
    public class FrameworkTests
    {
        public sealed class Probe : ETHotfix.Component
        {
        }

        [Fact]
        public void EventsReachEveryHandlerAndIgnoreUnknownNames()
        {
            using GameHost host = new GameHost();
            host.Frames(5);

            int lines = host.Lines.Length;
            // An event name with no handler must neither throw nor log anything, so the captured
            // line count stays the same.
            Game.EventSystem.Run("NoSuchEvent");
            Assert.Equal(lines, host.Lines.Length);

            long xiuWei = Game.Scene.GetComponent<LocalPlayerComponent>().Get().XiuWei;
            // The handler adds the last argument, 20, to XiuWei and writes the item name and count
            // into UIHome's HitTex2 text. The expected value is therefore the XiuWei read just
            // before plus 20.
            Game.EventSystem.Run("UpdateXianData", "灵草", 3, 20);

            Assert.Equal(xiuWei + 20, Game.Scene.GetComponent<LocalPlayerComponent>().Get().XiuWei);
            ReferenceCollector home = Game.Scene.GetComponent<UIComponent>().Get("UIHome").GameObject.GetComponent<ReferenceCollector>();
            Assert.Equal("获得： 灵草 * 3", home.Get<GameObject>("HitTex2").GetComponent<Text>().text);
        }

        [Fact]
        public void AddComponentAwakesAtOnceWithParentSet()
        {
            using GameHost host = new GameHost();
            host.Frames(5);

            // Awake must run inside AddComponent: when Create returns, Instance is already set and
            // the parent is the new UI.
            UI ui = UIFactory<UITipComponent>.Create("UITip");

            Assert.True(ui != null, host.Log);
            UITipComponent tip = ui.GetComponent<UITipComponent>();
            Assert.Same(tip, UITipComponent.Instance);
            Assert.Same(ui, tip.GetParent<UI>());
        }

        [Fact]
        public void ObjectPoolReusesRecycledInOrderAndClearDisposesThem()
        {
            using GameHost host = new GameHost(game: false);
            ObjectPool pool = new ObjectPool();

            // Fetch<T> and Fetch(Type) both mark what they return as IsFromPool.
            Probe a = pool.Fetch<Probe>();
            Probe b = (Probe)pool.Fetch(typeof(Probe));
            Assert.NotSame(a, b);
            Assert.True(a.IsFromPool && b.IsFromPool);

            // Recycled a then b, they come back a then b, first in first out. The third fetch
            // finds nothing pooled and makes a new object.
            pool.Recycle(a);
            pool.Recycle(b);
            Assert.Same(a, pool.Fetch<Probe>());
            Assert.Same(b, pool.Fetch<Probe>());
            Probe c = pool.Fetch<Probe>();
            Assert.NotSame(a, c);
            Assert.NotSame(b, c);

            pool.Recycle(c);
            // Clear disposes what is still pooled and resets IsFromPool on it.
            pool.Clear();
            Assert.True(c.IsDisposed);
            Assert.False(c.IsFromPool);
        }

        [Fact]
        public void ConfigRowsKeepFileOrderAndMissingIdIsNull()
        {
            using GameHost host = new GameHost();
            host.Frames(2);

            // RoleEqCfg's ids are not sorted in the file, so sorting by id would show.
            string file = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "config.unity3d", "RoleEqCfg.txt");
            // Reads the Ids in file order: one JSON object per non-blank line, with its Id
            // property read as an int.
            int[] fileIds = File.ReadAllLines(file).Where(l => l.Trim().Length > 0)
                    .Select(l => JsonDocument.Parse(l).RootElement.GetProperty("Id").GetInt32()).ToArray();
            ConfigComponent config = Game.Scene.GetComponent<ConfigComponent>();

            Assert.Equal(fileIds, config.GetAll(typeof(RoleEqCfg)).Select(c => c.Id).ToArray());
            // An id with no row gives null rather than an exception.
            Assert.Null(config.Get(typeof(RoleEqCfg), -1));
        }

        [Fact]
        public void ResourcesCountLoadsAndIgnoreCase()
        {
            using GameHost host = new GameHost();
            host.Frames(2);
            ETModel.ResourcesComponent res = ETModel.Game.Scene.GetComponent<ETModel.ResourcesComponent>();

            // Two loads differing only in case count as two references to one bundle. One unload
            // therefore leaves it loaded, and its asset is still found by a lowercase name.
            res.LoadBundle("UIBossIll.unity3d");
            res.LoadBundle("uibossill.unity3d");
            res.UnloadBundle("UIBOSSILL.unity3d");
            Assert.NotNull(res.GetAsset("uibossill.unity3d", "uibossill"));
            Assert.ThrowsAny<Exception>(() => res.GetAsset("uibossill.unity3d", "NoSuchAsset"));

            // The second unload releases the bundle, so even an asset that existed now throws.
            res.UnloadBundle("uibossill.unity3d");
            Assert.ThrowsAny<Exception>(() => res.GetAsset("uibossill.unity3d", "UIBossIll"));
        }
    }
}
