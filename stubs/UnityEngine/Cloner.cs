// Stand-in for Unity's object copying behind Object.Instantiate: deep copy of a GameObject tree with references remapped to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies what Unity would serialize: public fields (plus the stand-ins' settable properties),
    /// values, lists/arrays and [Serializable] classes. Event listeners are not copied.
    /// </summary>
    internal static class Cloner
    {
        /// <summary>
        /// Marks a member value that is not copied (the new object keeps its own initial value).
        /// </summary>
        private static readonly object Skip = new object();

        /// <summary>
        /// Unlike Unity, which calls Awake on the copy's active scripts during Instantiate, this
        /// stub calls no script message here, so Awake and Start run only on the next
        /// EngineLoop.RunFrame.
        /// </summary>
        public static Object Clone(Object original, Transform parent)
        {
            Component component = original as Component;
            GameObject source = ReferenceEquals(component, null) ? original as GameObject : component.gameObject;
            if (ReferenceEquals(source, null))
            {
                Object copy = original.MemberwiseCloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                CopyMembers(from, to, map);
            }
            if (parent)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                EngineLoop.AddRoot(root);
            }
            foreach ((Component from, Component to) in pairs)
            {
                ISerializationCallbackReceiver receiver = to as ISerializationCallbackReceiver;
                if (receiver != null)
                {
                    receiver.OnAfterDeserialize();
                }
            }
            return (Object)map[original];
        }

        /// <summary>
        /// New objects and components (created by Activator, so field initialisers run) for the whole tree.
        /// </summary>
        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            Transform from = source.transform;
            Transform to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component added = copy.AddComponent(component.GetType());
                map[component] = added;
                pairs.Add((component, added));
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(to, false);
            }
            return copy;
        }

        private static void CopyMembers(object from, object to, Dictionary<object, object> map)
        {
            Type type = from.GetType();
            // Only public fields are copied, so private fields marked [SerializeField] keep the
            // new object's initial values in this stub, unlike Unity, which copies them too.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                object value = CopyValue(field.GetValue(from), map);
                if (value != Skip)
                {
                    field.SetValue(to, value);
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!IsStandInState(property))
                {
                    continue;
                }
                object value = CopyValue(property.GetValue(from), map);
                if (value != Skip)
                {
                    property.SetValue(to, value);
                }
            }
        }

        /// <summary>
        /// Public get/set properties that the stand-in components and classes of this assembly use as
        /// their state (Text.text, Slider.value ...), not those of Object, Component or the transforms.
        /// </summary>
        private static bool IsStandInState(PropertyInfo property)
        {
            Type declaring = property.DeclaringType;
            return declaring.Assembly == typeof(Object).Assembly
                    && declaring != typeof(Object) && declaring != typeof(Component) && !typeof(Transform).IsAssignableFrom(declaring)
                    && property.GetIndexParameters().Length == 0
                    && property.GetMethod != null && property.GetMethod.IsPublic
                    && property.SetMethod != null && property.SetMethod.IsPublic;
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    object element = CopyValue(array.GetValue(i), map);
                    arrayCopy.SetValue(element == Skip ? null : element, i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = CopyValue(item, map);
                    listCopy.Add(element == Skip ? null : element);
                }
                return listCopy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyMembers(value, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
