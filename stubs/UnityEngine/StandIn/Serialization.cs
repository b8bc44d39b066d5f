// The engine stand-in's field serialization (no Unity counterpart of its own), shared by
// JsonUtility, Resources and Instantiate: public fields of serializable types, [Serializable]
// classes, lists and arrays, enums as numbers; no properties or dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    public static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    // Only public fields are taken here. Unity's serializer also takes non-public
                    // fields marked [SerializeField], but in this stub those are never filled,
                    // written, copied or given defaults.
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string);
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        static bool IsSerializableClass(Type type)
        {
            return !type.IsAbstract && !type.IsGenericTypeDefinition && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && !type.IsPrimitive && ElementType(type) == null
                && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        public static bool IsSerializable(Type type)
        {
            if (IsPlain(type) || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type))
            {
                return true;
            }
            Type element = ElementType(type);
            return element != null && ElementType(element) == null && (IsPlain(element) || typeof(Object).IsAssignableFrom(element) || IsSerializableClass(element));
        }

        /// <summary>
        /// What Unity's serializer leaves in a new component or asset: no serialized string, list,
        /// array or [Serializable] object is null (engine object references may be).
        /// </summary>
        public static void InitializeDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null && !typeof(Object).IsAssignableFrom(type))
                {
                    if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsArray)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (!type.IsPrimitive && !type.IsEnum)
                    {
                        value = Activator.CreateInstance(type, true);
                    }
                    field.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(type) && !type.IsValueType)
                {
                    InitializeDefaults(value, depth + 1);
                }
            }
        }

        /// <summary>A copy as Unity's serialization makes it; engine objects go through remap.</summary>
        public static object Clone(object value, Type type, Func<Object, Object> remap, int depth = 0)
        {
            if (value == null || IsPlain(type) || type.IsValueType)
            {
                return value;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return remap((Object)value);
            }
            Type element = ElementType(type);
            if (element != null)
            {
                IList source = (IList)value;
                IList copy = type.IsArray ? (IList)Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < source.Count; i++)
                {
                    object item = Clone(source[i], element, remap, depth + 1);
                    if (type.IsArray)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, remap, depth + 1);
            return result;
        }

        public static void CopyFields(object from, object to, Func<Object, Object> remap, int depth = 0)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
            {
                field.SetValue(to, Clone(field.GetValue(from), field.FieldType, remap, depth));
            }
        }

        /// <summary>
        /// Sets target's serialized fields from a JSON object; absent keys keep their value. A
        /// component's "type" key names its class in a prefab, so it never fills a field.
        /// </summary>
        public static void Fill(object target, JsonElement json, Func<JsonElement, Type, object> reference, int depth = 0)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                JsonElement value;
                if (json.TryGetProperty(field.Name, out value) && !(target is Component && field.Name == "type"))
                {
                    field.SetValue(target, Read(value, field.FieldType, field.GetValue(target), reference, depth));
                }
            }
        }

        public static object Read(JsonElement json, Type type, object existing, Func<JsonElement, Type, object> reference, int depth = 0)
        {
            if (type == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ValueKind == JsonValueKind.Null ? null : json.GetRawText();
            }
            if (type == typeof(bool))
            {
                return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            }
            if (type.IsPrimitive)
            {
                double number = json.ValueKind == JsonValueKind.String ? double.Parse(json.GetString(), CultureInfo.InvariantCulture) : json.GetDouble();
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return reference != null && json.ValueKind == JsonValueKind.Object ? reference(json, type) : null;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = json.ValueKind == JsonValueKind.Array
                    ? json.EnumerateArray().Select(item => Read(item, element, null, reference, depth + 1)).ToList()
                    : new List<object>();
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            if (json.ValueKind != JsonValueKind.Object || depth > MaxDepth)
            {
                return existing;
            }
            object result = existing ?? Activator.CreateInstance(type, true);
            Fill(result, json, reference, depth + 1);
            return result;
        }

        public static void Write(Utf8JsonWriter writer, object value, Type type, int depth = 0)
        {
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value == null ? 0 : ((Object)value).GetInstanceID());
                writer.WriteEndObject();
            }
            else if (ElementType(type) != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        Write(writer, item, ElementType(type), depth + 1);
                    }
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStartObject();
                if (depth <= MaxDepth)
                {
                    object target = value ?? Activator.CreateInstance(type, true);
                    foreach (FieldInfo field in Fields(target.GetType()))
                    {
                        writer.WritePropertyName(field.Name);
                        Write(writer, field.GetValue(target), field.FieldType, depth + 1);
                    }
                }
                writer.WriteEndObject();
            }
        }
    }
}
