// Stand-in of the Unity engine (not Unity's code): what its serializer does for the game, over the
// fields it serializes (public or [SerializeField], of a serializable type). It fills empty fields,
// copies a GameObject tree for Instantiate, writes and reads asset bundle files and JsonUtility text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsPlainClass(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsPlainClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
            && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);

        /// <summary>Strings, lists, arrays and serializable classes left null get an empty value.</summary>
        internal static void FillEmpty(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(target) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                object empty = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);
                if (IsPlainClass(t)) FillEmpty(empty, depth + 1);
                f.SetValue(target, empty);
            }
        }

        internal static GameObject CloneTree(GameObject source)
        {
            var inside = new HashSet<Object>();
            void Collect(GameObject go)
            {
                inside.Add(go);
                go.components.ForEach(c => inside.Add(c));
                foreach (var child in go.transform.children) Collect(child.gameObject);
            }
            Collect(source);
            var writer = new Writer(o => inside.Contains(o));
            writer.Ref(source);
            return (GameObject)new Reader(writer.Objects(), writer.external).Read()[0];
        }

        /// <summary>Writes objects by reference into a table; the first one is the root.</summary>
        internal class Writer
        {
            readonly List<Object> table = new List<Object>();
            readonly Func<Object, bool> inside;
            internal readonly List<Object> external = new List<Object>();

            internal Writer(Func<Object, bool> inside)
            {
                this.inside = inside;
            }

            internal JsonNode Ref(Object o)
            {
                if (!o) return null;
                // The number written here is a runtime hash code, not Unity's instance ID, and
                // Reader.Value turns it back into null.
                if (inside == null) return new JsonObject { ["instanceID"] = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o) };
                if (!inside(o))
                {
                    external.Add(o);
                    return new JsonObject { ["ext"] = external.Count - 1 };
                }
                int id = table.IndexOf(o);
                if (id < 0)
                {
                    id = table.Count;
                    table.Add(o);
                }
                return new JsonObject { ["ref"] = id };
            }

            internal JsonNode Value(object v)
            {
                switch (v)
                {
                    case null: return null;
                    case Object o: return Ref(o);
                    case string s: return s;
                    case Enum e: return Convert.ToInt64(e);
                    case IList list:
                        var array = new JsonArray();
                        foreach (var item in list) array.Add(Value(item));
                        return array;
                }
                return v.GetType().IsPrimitive ? JsonSerializer.SerializeToNode(v) : Fields(v);
            }

            internal JsonObject Fields(object v)
            {
                var node = new JsonObject();
                foreach (var f in Serializer.Fields(v.GetType())) node[f.Name] = Value(f.GetValue(v));
                return node;
            }

            internal JsonArray Objects()
            {
                var entries = new JsonArray();
                for (int i = 0; i < table.Count; i++)
                {
                    var o = table[i];
                    var entry = new JsonObject { ["type"] = o.GetType().FullName + ", " + o.GetType().Assembly.GetName().Name, ["name"] = o.name };
                    if (o is GameObject go)
                    {
                        entry["tag"] = go.tag;
                        entry["active"] = go.activeSelf;
                        entry["components"] = new JsonArray(go.components.Select(Ref).ToArray());
                        entry["children"] = new JsonArray(go.transform.children.Select(c => Ref(c.gameObject)).ToArray());
                    }
                    else entry["fields"] = Fields(o);
                    entries.Add(entry);
                }
                return entries;
            }
        }

        internal class Reader
        {
            readonly JsonArray entries;
            readonly IList<Object> external;
            Object[] table;

            internal Reader(JsonArray entries, IList<Object> external)
            {
                this.entries = entries;
                this.external = external;
            }

            /// <summary>Makes every object first, then fills their fields and joins the tree; the root stays inactive.</summary>
            internal Object[] Read()
            {
                table = new Object[entries.Count];
                for (int i = 0; i < table.Length; i++)
                {
                    var type = Type.GetType((string)entries[i]["type"], true);
                    if (type == typeof(GameObject))
                    {
                        var go = new GameObject((string)entries[i]["name"], false) { tag = (string)entries[i]["tag"], active = i > 0 && (bool)entries[i]["active"] };
                        table[i] = go;
                        foreach (var c in entries[i]["components"].AsArray())
                        {
                            int id = (int)c["ref"];
                            table[id] = (Component)Activator.CreateInstance(Type.GetType((string)entries[id]["type"], true), true);
                            go.Attach((Component)table[id]);
                        }
                    }
                    else if (!typeof(Component).IsAssignableFrom(type))
                    {
                        table[i] = (Object)Activator.CreateInstance(type, true);
                        table[i].name = (string)entries[i]["name"];
                    }
                }
                for (int i = 0; i < table.Length; i++)
                {
                    if (entries[i]["fields"] is JsonObject fields) SetFields(table[i], fields);
                    foreach (var child in entries[i]["children"]?.AsArray() ?? new JsonArray())
                    {
                        ((GameObject)Ref(child)).transform.SetParent(((GameObject)table[i]).transform);
                    }
                }
                return table;
            }

            Object Ref(JsonNode node) => node == null ? null : node["ext"] != null ? external[(int)node["ext"]] : table[(int)node["ref"]];

            internal object Value(JsonNode node, Type t)
            {
                if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (typeof(Object).IsAssignableFrom(t)) return node["instanceID"] != null ? null : Ref(node);
                if (t.IsEnum) return Enum.ToObject(t, (long)node);
                if (t == typeof(string) || t.IsPrimitive) return JsonSerializer.Deserialize(node, t);
                if (t.IsArray || IsList(t))
                {
                    var elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var items = node.AsArray().Select(n => Value(n, elementType)).ToArray();
                    var list = t.IsArray ? Array.CreateInstance(elementType, items.Length) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (t.IsArray) list[i] = items[i];
                        else list.Add(items[i]);
                    }
                    return list;
                }
                var value = Activator.CreateInstance(t);
                SetFields(value, (JsonObject)node);
                return value;
            }

            internal void SetFields(object target, JsonObject node)
            {
                foreach (var f in Fields(target.GetType()))
                {
                    if (node.ContainsKey(f.Name)) f.SetValue(target, Value(node[f.Name], f.FieldType));
                }
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            var writer = new Serializer.Writer(null);
            return writer.Fields(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        /// <summary>References to engine objects are not restored.</summary>
        public static T FromJson<T>(string json)
        {
            // Any type with a parameterless constructor is created here, while Unity's FromJson
            // does not accept types derived from UnityEngine.Object, such as MonoBehaviour or
            // ScriptableObject.
            var value = Activator.CreateInstance<T>();
            object boxed = value;
            new Serializer.Reader(new JsonArray(), new Object[0]).SetFields(boxed, JsonNode.Parse(json).AsObject());
            return (T)boxed;
        }
    }
}
