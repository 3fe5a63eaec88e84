/*
 * Adapts Newtonsoft.Json's JsonSerializer to IJsonSerializer, using a single serializer that gets
 * its converters in the constructor and then handles every call. All byte, string and generic
 * overloads go through the two stream methods, and text is encoded and decoded as UTF-8 on either
 * side of them. Errors from serializing or parsing are rethrown as SerializationException, with
 * the original error kept as the inner exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

using JetBrains.Annotations;

using Newtonsoft.Json;

using TelnoVik.Billy.Core.Serialization.Extensions;

namespace TelnoVik.Billy.Core.Serialization.Json
{
    internal class NewtonsoftJsonSerializer : IJsonSerializer
    {
        public NewtonsoftJsonSerializer()
        {
            jsonSerializer = new JsonSerializer();
            // Only JsonConverter subclasses carrying SerializationHintAttribute are registered;
            // each needs a public parameterless constructor or construction fails here.
            foreach(var type in typeof(JsonConverter).GetDerivedType().Where(t => t.FindAttribute<SerializationHintAttribute>()!= null))
            {
                var jsonConverter = (JsonConverter)Activator.CreateInstance(type);
                jsonSerializer.Converters.Add(jsonConverter);
            }
        }

        public void Serialize([NotNull] Stream stream, object obj, Type objType)
        {
            try
            {
                // The StreamWriter is never disposed, so the caller's stream stays open; the Flush
                // below pushes the buffered text into the stream, and without it the stream could
                // stay empty.
                var jsonWriter = new JsonTextWriter(new StreamWriter(stream));
                jsonSerializer.Serialize(jsonWriter, obj, objType);
                jsonWriter.Flush();
            }
            catch(Exception e)
            {
                throw new SerializationException("Fail to serialize object of type " + obj.GetType().Name, e);
            }
        }

        [NotNull]
        public byte[] Serialize(object obj, Type objType)
        {
            using(var memory = new MemoryStream())
            {
                Serialize(memory, obj, objType);
                return memory.ToArray();
            }
        }

        [NotNull]
        public byte[] Serialize<T>(T obj)
        {
            return Serialize(obj, typeof(T));
        }

        [NotNull]
        public string Stringify(object obj, Type objType)
        {
            var bytes = Serialize(obj, objType);
            // StreamWriter writes UTF-8 by default, so decoding with UTF-8 gives back the JSON
            // text.
            return Encoding.UTF8.GetString(bytes);
        }

        [CanBeNull]
        public object Deserialize([NotNull] Stream stream, Type objectType)
        {
            var sr = new StreamReader(stream);
            // EndOfStream fills the reader's buffer, so an empty stream fails here with its own
            // message, outside the catch below.
            if(sr.EndOfStream)
                throw new SerializationException("Fail to deserialize object from empty bytes array.");
            try
            {
                var jsonReader = new JsonTextReader(sr);
                return jsonSerializer.Deserialize(jsonReader, objectType);
            }
            catch(Exception e)
            {
                throw new SerializationException("Fail to deserialize type " + objectType.Name, e);
            }
        }

        [CanBeNull]
        public object Deserialize([NotNull] byte[] bytes, Type objectType)
        {
            // The MemoryStream is disposed only after Deserialize returns, so the whole read
            // finishes against it.
            using(var stream = new MemoryStream(bytes))
                return Deserialize(stream, objectType);
        }

        [CanBeNull]
        public T Deserialize<T>([NotNull] string serializedObj)
        {
            var bytes = Encoding.UTF8.GetBytes(serializedObj);
            // If the result is null and T is a value type, the cast throws NullReferenceException;
            // it does not return a default.
            return (T)Deserialize(bytes, typeof(T));
        }

        [CanBeNull]
        public T Deserialize<T>([NotNull] Stream stream)
        {
            return (T)Deserialize(stream, typeof(T));
        }

        [CanBeNull]
        public T Deserialize<T>([NotNull] byte[] bytes)
        {
            return (T)Deserialize(bytes, typeof(T));
        }

        private readonly JsonSerializer jsonSerializer;
    }
}
