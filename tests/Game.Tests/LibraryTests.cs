/*
 * Builds small object trees by hand in an engine started without the game, then checks ETModel
 * library components. ReferenceCollector is checked for key lookup, RectControl for its one-time
 * rescale against the CanvasScaler, and test002 for logging armature durations. Poly2Tri's fixed
 * arrays are checked for their enumerators. The Child and Armature helpers attach a configured
 * RectControl or UnityArmatureComponent under a parent.
 */
using System.Collections;
using DragonBones;
using Pathfinding.Poly2Tri;

namespace Tests
{
    /// <summary>The library pieces in ETModel (ReferenceCollector, RectControl, test002, Poly2Tri), on objects built here.</summary>
    public class LibraryTests
    {
        [Fact]
        public void ReferenceCollectorLooksUpByKeyFirstDuplicateWins()
        {
            using GameHost host = new GameHost(game: false);
            GameObject first = new GameObject("first");
            GameObject second = new GameObject("second");
            ReferenceCollector rc = new GameObject("rc").AddComponent<ReferenceCollector>();
            rc.data.Add(new ReferenceCollectorData { key = "a", gameObject = first });
            rc.data.Add(new ReferenceCollectorData { key = "a", gameObject = second });
            // OnAfterDeserialize rebuilds the lookup from data; with a duplicate key the first
            // entry is kept.
            rc.OnAfterDeserialize();

            Assert.Same(first, rc.Get<GameObject>("a"));
            // Asking for the wrong type returns null instead of throwing.
            Assert.Null(rc.Get<Text>("a"));
            Assert.Null(rc.Get<GameObject>("b"));

            rc.data.RemoveAt(0);
            rc.OnAfterDeserialize();
            Assert.Same(second, rc.GetObject("a"));

            ReferenceCollectorDataComparer comparer = new ReferenceCollectorDataComparer();
            // "B" sorts before "a", so the comparer orders keys by character code rather than
            // ignoring case.
            Assert.True(comparer.Compare(new ReferenceCollectorData { key = "B" }, new ReferenceCollectorData { key = "a" }) < 0);
        }

        [Fact]
        public void RectControlScalesOnceAtStart()
        {
            using GameHost host = new GameHost(game: false);
            GameObject canvas = new GameObject("Canvas");
            // Half scale and a reference width of half the screen together give the factor of 4
            // checked below.
            canvas.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width / 2f, 1280);

            // Horizontal scales width only: 300 × 4 = 1200, while the height stays 100.
            RectTransform bar = Child(canvas, "Bar", new Vector2(300, 100), axisControl.Horizontal).GetComponent<RectTransform>();
            RectControl gridControl = Child(canvas, "Grid", new Vector2(500, 500), axisControl.GridLayoutGroup_both);
            // Four columns, so the cell width comes from the padding and the three gaps between
            // them.
            gridControl.ConstraintX = 4;
            GridLayoutGroup grid = gridControl.gameObject.AddComponent<GridLayoutGroup>();
            grid.padding.left = 10;
            grid.padding.right = 10;
            grid.spacing = new Vector2(20, 0);

            // Two frames let Start run; the sizes are then read once.
            host.Frames(2);

            // Screen.width / 0.5 / (Screen.width / 2) = 4.
            Assert.Equal(1200f, bar.sizeDelta.x, 2);
            Assert.Equal(100f, bar.sizeDelta.y, 2);
            // (500 - 10 - 10 - 20 * 3) / 4 = 105, square.
            Assert.Equal(105f, grid.cellSize.x, 2);
            Assert.Equal(105f, grid.cellSize.y, 2);
        }

        [Fact]
        public void Test002LogsEachArmatureDuration()
        {
            using GameHost host = new GameHost(game: false);
            // List holds two armatures plus skillName, a child without an armature that test002
            // must pass over.
            GameObject root = new GameObject("Preview");
            GameObject list = new GameObject("List");
            list.transform.SetParent(root.transform);
            Armature(list, "Fire", 2f, 0.5f);
            new GameObject("skillName").transform.SetParent(list.transform);
            Armature(list, "Ice", 3f, 1f);
            root.AddComponent<test002>();

            host.Frames(1);

            // Each logged number is duration divided by timeScale: 2 / 0.5 = 4 and 3 / 1 = 3.
            Assert.Contains("Fire____:4", host.Lines);
            Assert.Contains("Ice____:3", host.Lines);
        }

        [Fact]
        public void Poly2TriEnumeratorsYieldNothing()
        {
            // Needs no host: default-constructed fixed arrays enumerate nothing, both through
            // foreach and through the non-generic IEnumerable.
            int n = 0;
            foreach (string s in new FixedArray3<string>())
            {
                n++;
            }
            foreach (bool b in new FixedBitArray3())
            {
                n++;
            }

            Assert.Equal(0, n);
            Assert.False(((IEnumerable)new FixedArray3<string>()).GetEnumerator().MoveNext());
            Assert.False(((IEnumerable)new FixedBitArray3()).GetEnumerator().MoveNext());
        }

        /// <summary>
        /// Adds a RectTransform-sized child under parent and attaches a RectControl set to the
        /// given axis mode.
        /// </summary>
        private static RectControl Child(GameObject parent, string name, Vector2 size, axisControl axis)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.GetComponent<RectTransform>().sizeDelta = size;
            RectControl control = go.AddComponent<RectControl>();
            control.m_axisControl = axis;
            return control;
        }

        /// <summary>
        /// Adds a child armature with one animation named "Sprite" of the given duration and sets
        /// the playback timeScale.
        /// </summary>
        private static void Armature(GameObject parent, string name, float duration, float timeScale)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
            armature.animations = new List<AnimationData> { new AnimationData { name = "Sprite", duration = duration } };
            armature.animation.timeScale = timeScale;
        }
    }
}
