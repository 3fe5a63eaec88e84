/*
 * Wraps one configured Newtonsoft serializer behind ISerializer, so every instance read and write
 * shares the same settings. The stream and string overloads differ only in the reader or writer
 * they hand to that serializer. CreateVariables parses a JSON object once so named values can
 * later be pulled out one at a time with the same settings. The two static helpers bypass these
 * settings and go through JsonConvert instead.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Portal.Common
{
    /// <summary>
    /// JSON through Newtonsoft: camel-cased names (explicit JsonProperty names win), enums as strings,
    /// nulls left out. The two flags are kept as given; nothing in this build signs.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        /// <summary>
        /// Shared instance with both flags off; its inner serializer is built once and reused by
        /// every call on it.
        /// </summary>
        public static readonly JsonSerializer Instance = new JsonSerializer(false, false);

        private readonly Newtonsoft.Json.JsonSerializer serializer;

        public JsonSerializer(bool enableSspSigning, bool isServerSideUse)
        {
            EnableSspSigning = enableSspSigning;
            IsServerSideUse = isServerSideUse;
            // These settings govern every instance method and also Variables, which is handed this
            // same serializer object.
            serializer = Newtonsoft.Json.JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new CamelCase(),
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new StringEnumConverter() }
            });
        }

        public bool EnableSspSigning { get; }

        public bool IsServerSideUse { get; }

        public string ContentType => "application/json";

        public void Serialize<T>(T item, Stream outputStream)
        {
            // UTF8Encoding(false) writes no byte-order mark; the writer is flushed but not
            // disposed, so outputStream is left open for the caller.
            var writer = new StreamWriter(outputStream, new UTF8Encoding(false));
            serializer.Serialize(writer, item);
            // Without this flush the buffered JSON might not reach outputStream, because the
            // writer is never disposed.
            writer.Flush();
        }

        public string Serialize<T>(T item)
        {
            var writer = new StringWriter();
            serializer.Serialize(writer, item);
            return writer.ToString();
        }

        public T Deserialize<T>(Stream inputStream)
        {
            // Disposing the JsonTextReader also closes inputStream under Newtonsoft's default
            // CloseInput, so the stream cannot be read again afterwards.
            using (var reader = new JsonTextReader(new StreamReader(inputStream)))
                return serializer.Deserialize<T>(reader);
        }

        public T Deserialize<T>(string inputString)
        {
            using (var reader = new JsonTextReader(new StringReader(inputString)))
                return serializer.Deserialize<T>(reader);
        }

        /// <summary>
        /// Reads from the caller's reader at its current position and leaves disposing it to the
        /// caller.
        /// </summary>
        public T Deserialize<T>(JsonReader reader) => serializer.Deserialize<T>(reader);

        /// <summary>
        /// Reads the whole stream into a string first, then parses it as one JSON object; the
        /// StreamReader is not disposed.
        /// </summary>
        public ISerializedVariables CreateVariables(Stream inputStream) => CreateVariables(new StreamReader(inputStream).ReadToEnd());

        /// <summary>
        /// JObject.Parse throws when the top-level JSON is not an object, for example an array.
        /// </summary>
        public ISerializedVariables CreateVariables(string inputString) => new Variables(JObject.Parse(inputString), serializer);

        /// <summary>
        /// Goes through JsonConvert's global settings, not this instance's, so without configured
        /// defaults names keep their declared case, nulls are written and enums are numbers.
        /// </summary>
        public static string SerializeWithDefaultSettings<T>(T item) => JsonConvert.SerializeObject(item);

        public static T DeserializeWithDefaultSettings<T>(string inputString) => JsonConvert.DeserializeObject<T>(inputString);

        private class Variables : ISerializedVariables
        {
            private readonly JObject variables;
            private readonly Newtonsoft.Json.JsonSerializer serializer;

            public Variables(JObject variables, Newtonsoft.Json.JsonSerializer serializer)
            {
                this.variables = variables;
                this.serializer = serializer;
            }

            /// <summary>
            /// Maps the whole parsed object onto T using the shared settings.
            /// </summary>
            public T DeserializeAll<T>() => variables.ToObject<T>(serializer);

            /// <summary>
            /// The lookup ignores case, so "UserId" matches the key "userid"; a missing name yields
            /// default(T), such as null or 0.
            /// </summary>
            public T Deserialize<T>(string variableName) =>
                variables.TryGetValue(variableName, StringComparison.OrdinalIgnoreCase, out var token) ? token.ToObject<T>(serializer) : default(T);

            /// <summary>
            /// Same lookup, but a missing name throws instead of returning a default that could be
            /// mistaken for a real value.
            /// </summary>
            public T DeserializeOrDie<T>(string variableName) =>
                variables.TryGetValue(variableName, StringComparison.OrdinalIgnoreCase, out var token)
                    ? token.ToObject<T>(serializer)
                    : throw new JsonSerializationException($"Variable '{variableName}' is missing.");
        }
    }
}
