// Part of the engine stand-in: UnityEngine.JsonUtility with the engine's rules (public and [SerializeField] fields of
// serializable types, no properties; null strings, arrays and nested objects written as empty ones), handing on to
// Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new EngineContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
        };

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            var type = typeof(T);
            if (type.IsPrimitive || type == typeof(string) || type.IsArray || typeof(IList).IsAssignableFrom(type))
                throw new ArgumentException("JSON must represent an object type.");
            // Malformed text raises Newtonsoft's JsonReaderException here, while Unity reports a
            // JSON parse error as an ArgumentException.
            object result = JsonConvert.DeserializeObject(json, type, settings);
            FillHiddenFields(json, result);
            return (T)result;
        }

        // A field that a subclass hides with one of the same name is read from the same key too, as the engine
        // reads every serialized field by its name (the contract holds one member a name: the base class's).
        static void FillHiddenFields(string json, object result)
        {
            if (result == null) return;
            var hidden = new List<FieldInfo>();
            for (var t = result.GetType(); t != null && t != typeof(object); t = t.BaseType)
                hidden.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            hidden = hidden.GroupBy(f => f.Name).Where(g => g.Count() > 1).SelectMany(g => g).ToList();
            if (hidden.Count == 0) return;
            var jobject = Newtonsoft.Json.Linq.JObject.Parse(json);
            var serializer = JsonSerializer.Create(settings);
            foreach (var f in hidden)
                if (Cloner.IsSerialized(f) && jobject[f.Name] != null)
                    f.SetValue(result, jobject[f.Name].ToObject(f.FieldType, serializer));
        }

        sealed class EngineContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var chain = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Cloner.IsSerialized(f) && Cloner.IsSerializableType(f.FieldType) && !typeof(Object).IsAssignableFrom(ElementType(f.FieldType))
                            && !members.Any(m => m.Name == f.Name))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                if (property.PropertyType != member.DeclaringType)
                    property.ValueProvider = new EmptyForNull(property.ValueProvider, property.PropertyType);
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }

            static Type ElementType(Type t)
            {
                if (t.IsArray) return t.GetElementType();
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
                return t;
            }
        }

        // The engine writes no nulls: an empty string, an empty array or list, a default nested object.
        sealed class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }
            public object GetValue(object target)
            {
                var value = inner.GetValue(target);
                if (value != null) return value;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                try { return Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
            }
        }
    }
}
