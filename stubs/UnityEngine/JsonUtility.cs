// Stand-in for Unity's JsonUtility (UnityEngine), handing the work to System.Text.Json with Unity's
// rules: public and [SerializeField] fields of serializable types, no properties or dictionaries, enums
// as numbers, and null strings, arrays and classes written as empty ones. In a data asset, a field
// that holds an asset (a UnityEngine.Object) is written as that asset's path under Resources.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = CreateOptions();

        static JsonSerializerOptions CreateOptions()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFields);
            var result = new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            };
            result.Converters.Add(new AssetReferences());
            return result;
        }

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.CreateObject = () => Cloner.NewInstance(info.Type);
            info.Properties.Clear();
            foreach (FieldInfo field in Cloner.Serialized(info.Type))
            {
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = owner => field.GetValue(owner) ?? Cloner.EmptyValue(field.FieldType);
                property.Set = (owner, value) => field.SetValue(owner, value);
                info.Properties.Add(property);
            }
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        /// Fills the fields that the JSON names, leaving the others as they are.
        internal static void FromJsonOverwrite(string json, object target)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (FieldInfo field in Cloner.Serialized(target.GetType()))
                {
                    if (document.RootElement.TryGetProperty(field.Name, out JsonElement value))
                    {
                        field.SetValue(target, value.Deserialize(field.FieldType, options));
                    }
                }
            }
        }

        sealed class AssetReferences : JsonConverterFactory
        {
            public override bool CanConvert(Type type) { return typeof(Object).IsAssignableFrom(type); }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(AssetReference<>).MakeGenericType(type));
            }
        }

        sealed class AssetReference<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                if (reader.TokenType != JsonTokenType.String)
                {
                    reader.Skip();
                    return null;
                }
                return Resources.Load(reader.GetString(), type) as T;
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                if (value == null) writer.WriteNullValue();
                else writer.WriteStringValue(value.name);
            }
        }
    }
}
