// Stand-in for Unity's prefab loading: builds a GameObject tree (an asset, not in the scene) from the JSON prefab format of design.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// {"name":..,"active":..,"components":[{"type":"Button", member: value ...}],"children":[...]}.
    /// A value for a GameObject/Component/Object member is a path inside the prefab ("" is the root)
    /// or "asset:NAME" for another asset of the same bundle.
    /// </summary>
    internal static class PrefabReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static bool loadedBaseDirectory;

        private class Context
        {
            public string AssetName;
            public GameObject Root;
            public Func<string, Object> LoadAsset;
        }

        public static GameObject Read(string json, string assetName, Func<string, Object> loadAsset)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Context context = new Context { AssetName = assetName, LoadAsset = loadAsset };
                List<(Object, JsonElement)> pending = new List<(Object, JsonElement)>();
                context.Root = Build(document.RootElement, null, assetName, pending, context);
                foreach ((Object target, JsonElement data) in pending)
                {
                    SetMembers(target, data, context);
                }
                foreach ((Object target, JsonElement data) in pending)
                {
                    ISerializationCallbackReceiver receiver = target as ISerializationCallbackReceiver;
                    if (receiver != null)
                    {
                        receiver.OnAfterDeserialize();
                    }
                }
                return context.Root;
            }
        }

        private static GameObject Build(JsonElement node, Transform parent, string defaultName, List<(Object, JsonElement)> pending, Context context)
        {
            JsonElement value;
            string name = node.TryGetProperty("name", out value) ? value.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            if (node.TryGetProperty("active", out value))
            {
                go.SetActive(value.GetBoolean());
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (node.TryGetProperty("components", out value))
            {
                foreach (JsonElement data in value.EnumerateArray())
                {
                    string typeName = data.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError($"Prefab {context.AssetName}: no component type {typeName}");
                        continue;
                    }
                    Object target = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    pending.Add((target, data));
                }
            }
            if (node.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    Build(child, go.transform, "GameObject", pending, context);
                }
            }
            return go;
        }

        /// <summary>
        /// Sets each listed public field or settable property ("type" excepted).
        /// </summary>
        private static void SetMembers(object target, JsonElement data, Context context)
        {
            Type type = target.GetType();
            foreach (JsonProperty property in data.EnumerateObject())
            {
                if (property.Name == "type" && target is Object)
                {
                    continue;
                }
                FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(target, Convert(property.Value, field.FieldType, context));
                    continue;
                }
                // Unlike Unity's serializer, which writes only serializable fields (public or
                // marked SerializeField) and never calls property setters, this stub also fills
                // public properties that have a public setter, and it never sets non-public
                // fields.
                PropertyInfo member = type.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (member != null && member.SetMethod != null && member.SetMethod.IsPublic)
                {
                    member.SetValue(target, Convert(property.Value, member.PropertyType, context));
                    continue;
                }
                Debug.LogError($"Prefab {context.AssetName}: {type.Name} has no settable member {property.Name}");
            }
        }

        private static object Convert(JsonElement value, Type type, Context context)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(value.GetString(), type, context);
            }
            if (type == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            }
            if (type == typeof(bool))
            {
                return value.GetBoolean();
            }
            if (type.IsEnum)
            {
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString(), true) : Enum.ToObject(type, value.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                long whole;
                object number = value.TryGetInt64(out whole) ? whole : (object)value.GetDouble();
                return System.Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, value.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    array.SetValue(Convert(item, elementType, context), i++);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Convert(item, elementType, context));
                }
                return list;
            }
            // Vector2/3, RectOffset and [Serializable] classes: an object of their members.
            object instance = Activator.CreateInstance(type, true);
            SetMembers(instance, value, context);
            return instance;
        }

        /// <summary>
        /// The object at a path of the prefab, or another asset of the bundle, as the member's type
        /// (a Component type takes the component of that type on the object).
        /// </summary>
        private static Object Reference(string text, Type type, Context context)
        {
            Object found;
            if (text.StartsWith("asset:", StringComparison.Ordinal))
            {
                found = context.LoadAsset(text.Substring("asset:".Length));
            }
            else
            {
                found = text == "" ? context.Root.transform : context.Root.transform.Find(text);
                found = found == null ? null : ((Transform)found).gameObject;
            }
            if (found == null)
            {
                Debug.LogError($"Prefab {context.AssetName}: nothing at {text}");
                return null;
            }
            GameObject go = found as GameObject;
            if (go != null && !type.IsAssignableFrom(typeof(GameObject)))
            {
                found = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (found == null || !type.IsInstanceOfType(found))
            {
                Debug.LogError($"Prefab {context.AssetName}: {text} holds no {type.Name}");
                return null;
            }
            return found;
        }

        /// <summary>
        /// A component class by simple or full name in the loaded assemblies (then every dll beside the
        /// program); on a tie UnityEngine.UI wins, then UnityEngine.
        /// </summary>
        private static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type))
            {
                return type;
            }
            type = Search(name);
            if (type == null && !loadedBaseDirectory)
            {
                loadedBaseDirectory = true;
                LoadBaseDirectory();
                type = Search(name);
            }
            types[name] = type;
            return type;
        }

        private static Type Search(string name)
        {
            List<Type> found = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                Type[] candidates;
                try
                {
                    candidates = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    candidates = e.Types;
                }
                foreach (Type candidate in candidates)
                {
                    if (candidate != null && !candidate.IsAbstract && typeof(Component).IsAssignableFrom(candidate)
                            && (candidate.Name == name || candidate.FullName == name))
                    {
                        found.Add(candidate);
                    }
                }
            }
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Type candidate in found)
            {
                int rank = candidate.FullName == name ? 0 : candidate.Namespace == "UnityEngine.UI" ? 1 : candidate.Namespace == "UnityEngine" ? 2 : 3;
                if (rank < bestRank)
                {
                    best = candidate;
                    bestRank = rank;
                }
            }
            return best;
        }

        private static void LoadBaseDirectory()
        {
            HashSet<string> loaded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                loaded.Add(assembly.GetName().Name);
            }
            foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(path);
                    if (!loaded.Contains(assemblyName.Name))
                    {
                        LoadAssembly(assemblyName, path);
                    }
                }
                catch (Exception)
                {
                    // Native or unloadable files are not scripts.
                }
            }
        }

        /// <summary>
        /// By name first (the program's own dependencies), else from the file.
        /// </summary>
        private static void LoadAssembly(AssemblyName assemblyName, string path)
        {
            try
            {
                Assembly.Load(assemblyName);
            }
            catch (Exception)
            {
                Assembly.LoadFrom(path);
            }
        }
    }
}
