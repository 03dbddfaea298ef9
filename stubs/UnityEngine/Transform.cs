// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent/children, paths, and a simple position model (world = parent's world + local).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place of a GameObject in the tree. Scale and rotation do not affect positions here.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get
            {
                return this.parentTransform;
            }
        }

        public int childCount
        {
            get
            {
                return this.children.Count;
            }
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            get
            {
                return ReferenceEquals(this.parentTransform, null) ? this.localPosition : this.parentTransform.position + this.localPosition;
            }
            set
            {
                this.localPosition = ReferenceEquals(this.parentTransform, null) ? value : value - this.parentTransform.position;
            }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>
        /// Finds a descendant by a path of names such as "a/b/c" (inactive ones too); null if absent.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        /// <summary>
        /// Moves this object under parent (null: scene root). worldPositionStays keeps the world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!parent)
            {
                parent = null;
            }
            Vector3 world = this.position;
            if (ReferenceEquals(this.parentTransform, null))
            {
                EngineLoop.RemoveRoot(this.gameObject);
            }
            else
            {
                this.parentTransform.children.Remove(this);
            }
            this.parentTransform = parent;
            if (parent == null)
            {
                if (!this.gameObject.isAsset)
                {
                    EngineLoop.AddRoot(this.gameObject);
                }
            }
            else
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                this.position = world;
            }
        }

        internal void RemoveChild(Transform child)
        {
            this.children.Remove(child);
            child.parentTransform = null;
        }

        /// <summary>
        /// Walks the direct children (a snapshot, so the loop may reparent them).
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// The transform of every GameObject here. The rect is sizeDelta; anchoredPosition is localPosition's x and y.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Rect rect
        {
            get
            {
                return new Rect(this.sizeDelta);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                return new Vector2(this.localPosition.x, this.localPosition.y);
            }
            set
            {
                this.localPosition = new Vector3(value.x, value.y, this.localPosition.z);
            }
        }
    }
}
