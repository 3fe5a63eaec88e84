/*
 * Serializes request bodies and deserializes responses as JSON with Newtonsoft; its public
 * operations are the generic byte-array methods and the fixed Accept and ContentType values. The
 * constructor configures one JsonSerializer with a fixed date format, UTC time-zone handling,
 * converters found by reflection, and the NodaTime period and interval converters. The public
 * methods wrap bytes in a MemoryStream and call private stream methods, which convert failures
 * into SerializationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using TelnoVik.Billy.Core.Serialization.CustomSerialization.Extensions;
using TelnoVik.Billy.Core.Serialization.NodaTime;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    class JsonRequestSerializer : ISerializer2
    {
        private readonly JsonSerializer jsonSerializer;

        public JsonRequestSerializer()
        {
            // Dates are written to the second with no offset, after conversion to UTC. For
            // example, a local 15:30:00 at UTC+3 is serialized as 12:30:00.
            jsonSerializer = new JsonSerializer
            {
                DateFormatString = "yyyy-MM-ddTHH:mm:ss",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            // Picks every JsonConverter subtype carrying MarkerAttribute; each needs a public
            // parameterless constructor or Activator throws.
            var derivedTypes = DerivedTypeExtensions.GetDerivedType(typeof(JsonConverter)).Where(t => t.FindAttribute<MarkerAttribute>() != null).ToList();
            derivedTypes.Add(typeof(PeriodJsonConverter));
            derivedTypes.Add(typeof(IntervalJsonConverter));
            // Distinct drops the period or interval converter if reflection already found it, so
            // no converter type is registered twice.
            foreach (var converter in derivedTypes.Distinct().ToList())
            {
                var newInstance = (JsonConverter)Activator.CreateInstance(converter);
                jsonSerializer.Converters.Add(newInstance);
            }
        }

        public string Accept => "application/json";

        public string ContentType => "application/json";

        public byte[] Serialize<T>(T obj)
        {
            using (var streamWriter = new MemoryStream())
            {
                // The private Serialize disposes the StreamWriter, which also closes this
                // MemoryStream; ToArray still works on a closed MemoryStream.
                Serialize(streamWriter, obj, typeof(T));
                return streamWriter.ToArray();
            }
        }

        public T Deserialize<T>(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return Deserialize<T>(stream);
            }
        }

        private void Serialize(Stream stream, object obj, Type objType)
        {
            try
            {
                using (var streamWriter = new StreamWriter(stream))
                using (var writer = new JsonTextWriter(streamWriter))
                {
                    jsonSerializer.Serialize(writer, obj, objType);
                    // Flushes the JSON writer so all buffered text reaches the stream before the
                    // writers are disposed.
                    writer.Flush();
                }
            }
            catch (Exception e)
            {
                throw new SerializationException($"Fail to serialize object of type {objType}", e);
            }
        }

        private T Deserialize<T>(Stream stream)
        {
            using (var streamReader = new StreamReader(stream))
            {
                // A zero-length input fails here with a clear message before Newtonsoft reads
                // anything; this check sits outside the try, so its message is not wrapped again.
                if (streamReader.EndOfStream)
                    throw new SerializationException("Fail to deserialize object from empty bytes array.");
                try
                {
                    using (var jsonReader = new JsonTextReader(streamReader))
                        return jsonSerializer.Deserialize<T>(jsonReader);
                }
                catch (Exception e)
                {
                    // Parse and conversion errors are rethrown with the requested type named and
                    // the Newtonsoft exception kept as the inner exception.
                    throw new SerializationException($"Fail to deserialize type {typeof(T)}", e);
                }
            }
        }
    }
}
