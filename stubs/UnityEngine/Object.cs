// Stand-in for Unity's UnityEngine.Object: base of every engine object, with Instantiate, DestroyImmediate and the "destroyed counts as null" comparison.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DOTween")]

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. After DestroyImmediate the object compares equal to null.
    /// </summary>
    public class Object
    {
        private string objectName;

        /// <summary>
        /// Set by DestroyImmediate (and for a GameObject, on all of its children and components).
        /// </summary>
        internal bool destroyed;

        public virtual string name
        {
            get
            {
                return this.objectName;
            }
            set
            {
                this.objectName = value;
            }
        }

        /// <summary>
        /// Deep copy of a GameObject tree (or of the tree holding a component), named name + "(Clone)", as a scene root.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Like Instantiate(original), but the copy is placed under parent keeping its local position.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (!original)
            {
                throw new System.ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Cloner.Clone(original, parent);
        }

        /// <summary>
        /// Destroys the object at once; a GameObject leaves its parent (or the scene) with its children.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.Destroy();
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            Component component = obj as Component;
            if (component != null && !ReferenceEquals(component.gameObject, null))
            {
                component.gameObject.RemoveComponent(component);
            }
            obj.destroyed = true;
        }

        internal Object MemberwiseCloneObject()
        {
            return (Object)this.MemberwiseClone();
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return !this;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return this.name + " (" + this.GetType().FullName + ")";
        }
    }
}
