// Stand-in for Unity's UnityEngine.Component, MonoBehaviour and ISerializationCallbackReceiver.
namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject; its name is the GameObject's name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get
            {
                return ReferenceEquals(this.gameObject, null) ? null : this.gameObject.transform;
            }
        }

        public override string name
        {
            get
            {
                return ReferenceEquals(this.gameObject, null) ? base.name : this.gameObject.name;
            }
            set
            {
                if (ReferenceEquals(this.gameObject, null))
                {
                    base.name = value;
                    return;
                }
                this.gameObject.name = value;
            }
        }

        /// <summary>
        /// First component of type T on the same GameObject, or null.
        /// </summary>
        public T GetComponent<T>()
        {
            return ReferenceEquals(this.gameObject, null) ? default(T) : this.gameObject.GetComponent<T>();
        }

        /// <summary>
        /// First component of type T on this GameObject or on one of its ancestors, or null.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = this.transform; !ReferenceEquals(t, null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    /// <summary>
    /// Base of script components. Awake, Start, Update, LateUpdate and OnApplicationQuit are found on
    /// the subclass by reflection (EngineLoop), so they are not declared here.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }

    /// <summary>
    /// Callbacks around (de)serialization; OnAfterDeserialize runs after a prefab is read or copied.
    /// </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
