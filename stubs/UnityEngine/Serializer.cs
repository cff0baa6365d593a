// Stand-in for Unity's serialization: Object.Instantiate copies the serialized fields (public, or
// [SerializeField]) of a whole hierarchy, remapping references into the original to the copy;
// JsonUtility.FromJson fills the same fields from JSON (parsed by System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
                CopyFields(from, to, map);

            if (parent != null)
                copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            if (source.activeSelf)
                copy.SetActive(true);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            if (parent == null)
                copy.SetActive(false);
            else
                copy.transform.SetParent(parent, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (t is RectTransform rect)
                rect.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, t, map, pairs);
                if (!child.gameObject.activeSelf)
                    childCopy.SetActive(false);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
                field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map));
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsValueType || value is string)
                return value;
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), element, map), i);
                return copy;
            }
            if (IsList(type))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, element, map));
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }

        /// <summary>
        /// As Unity's deserialization leaves a component: serialized strings, arrays, lists and
        /// [Serializable] class fields are never null.
        /// </summary>
        internal static void Normalize(object target, int depth = 0)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null && !typeof(Object).IsAssignableFrom(type))
                {
                    value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true);
                    field.SetValue(target, value);
                }
                if (value is IList items && !(value is Object))
                {
                    foreach (object item in items)
                    {
                        if (item != null && !item.GetType().IsValueType && !(item is string) && !(item is Object))
                            Normalize(item, depth + 1);
                    }
                }
                else if (value != null && !type.IsValueType && !(value is string) && !(value is Object))
                    Normalize(value, depth + 1);
            }
        }

        private static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>
        /// Nested arrays and lists such as List&lt;int[]&gt; pass this check, unlike Unity, whose
        /// serializer skips fields of those types.
        /// </summary>
        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return IsSerializable(type.GetElementType());
            if (IsList(type))
                return IsSerializable(type.GetGenericArguments()[0]);
            return type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type) && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> fields))
                return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
                    if (marked && !f.IsInitOnly && IsSerializable(f.FieldType))
                        fields.Add(f);
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        internal static object FromJson(JsonElement json, Type type)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return json.GetString();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return json.GetBoolean();
                case JsonValueKind.Number:
                    return type.IsEnum ? Enum.ToObject(type, json.GetInt32()) : Convert.ChangeType(json.GetDouble(), type);
                case JsonValueKind.Array:
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    List<object> items = new List<object>();
                    foreach (JsonElement item in json.EnumerateArray())
                        items.Add(FromJson(item, element));
                    IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (type.IsArray)
                            list[i] = items[i];
                        else
                            list.Add(items[i]);
                    }
                    return list;
                default:
                    object instance = Activator.CreateInstance(type, true);
                    foreach (FieldInfo field in SerializedFields(type))
                    {
                        if (json.TryGetProperty(field.Name, out JsonElement value))
                            field.SetValue(instance, FromJson(value, field.FieldType));
                    }
                    return instance;
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // A top-level JSON array or plain value is converted here too, whereas Unity's
            // JsonUtility needs a JSON object at the top.
            using (JsonDocument document = JsonDocument.Parse(json))
                return (T)Serializer.FromJson(document.RootElement, typeof(T));
        }
    }
}
