// Stand-in for Unity's JsonUtility and the SerializeField attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    // Serializes what Unity would: public instance fields and non-public ones marked
    // [SerializeField], not [NonSerialized] ones; nested objects by the same rule, values through
    // System.Text.Json.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private static readonly JsonWriterOptions writerOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, writerOptions))
                {
                    WriteObject(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, nameof(json), e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.", nameof(json));
                }
                return (T)ReadObject(document.RootElement, typeof(T));
            }
        }

        private static List<FieldInfo> SerializedFields(Type type)
        {
            var fields = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        private static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }

        private static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), field.FieldType);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            if (IsPlain(type))
            {
                JsonSerializer.Serialize(writer, value, type, options);
                return;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    WriteValue(writer, item, element);
                }
                writer.WriteEndArray();
                return;
            }
            WriteObject(writer, value);
        }

        private static object ReadObject(JsonElement element, Type type)
        {
            object obj = Create(type);
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (element.TryGetProperty(field.Name, out JsonElement value))
                {
                    field.SetValue(obj, ReadValue(value, field.FieldType));
                }
            }
            return obj;
        }

        private static object ReadValue(JsonElement element, Type type)
        {
            if (element.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (IsPlain(type))
            {
                return element.Deserialize(type, options);
            }
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                var items = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    items.Add(ReadValue(item, elementType));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            return ReadObject(element, type);
        }

        // The parameterless constructor, even a non-public one; none at all gives an empty object.
        private static object Create(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public |
                BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
