/*
 * JSON serializer for request and response bodies, built as one shared instance over fixed
 * Newtonsoft settings. Deserialize reads a stream into a runtime type, and Serialize writes a
 * value to a stream as UTF-8 without a BOM. Any JsonException in either direction is rethrown as a
 * ClientException carrying an Error with a code, the message and, where available, the JSON path
 * of the failure.
 */
using System;
using System.IO;
using System.Text;
using Kontur.Api.Client;
using Kontur.Api.Client.Errors;
using Kontur.Api.Client.Vostok.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Portal.Client.Base.Helpers
{
    internal class JsonContentSerializer : IContentSerializer
    {
        private static readonly Encoding Utf8NoBomEncoding;
        private const int BufferSize = 4096;

        private static readonly JsonSerializerSettings DefaultSettings;

        public static readonly JsonContentSerializer Instance;

        private readonly JsonSerializer serializer;

        static JsonContentSerializer()
        {
            // The second argument makes invalid byte sequences throw instead of being silently
            // replaced.
            Utf8NoBomEncoding = new UTF8Encoding(false, true);

            // Unknown JSON members are skipped on read, null values are omitted on write, and
            // date-like strings are not auto-parsed, so they reach string targets unchanged.
            DefaultSettings = new JsonSerializerSettings()
            {
                Formatting = Formatting.None,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                ObjectCreationHandling = ObjectCreationHandling.Auto,
                DateParseHandling = DateParseHandling.None,
                Converters = new JsonConverter[]
                {
                    new StringEnumConverter
                    {
                        // Enums are written and read as names through this naming strategy rather
                        // than as numbers.
                        NamingStrategy = new LenientCamelCaseNamingStrategy()
                    }
                },
                ContractResolver = new NonPublicPropertiesResolver()
            };
            
            // Instance is created last because the private constructor reads DefaultSettings;
            // created earlier, it would receive null settings.
            Instance = new JsonContentSerializer();
        }

        private JsonContentSerializer()
        {
            // One JsonSerializer is created and reused for every call on the shared instance.
            serializer = JsonSerializer.Create(DefaultSettings);
        }

        public string ContentType => "application/json";

        public object Deserialize(Stream stream, Type valueType)
        {
            // Disposing the reader here also closes the caller's stream, unlike Serialize, which
            // leaves its stream open.
            using (var streamReader = new StreamReader(stream ?? throw new ArgumentNullException(nameof(stream))))
            using (var jsonReader = new JsonTextReader(streamReader)) 
            {
                try
                {
                    // A null valueType throws ArgumentNullException, which is not a JsonException,
                    // so it escapes without wrapping.
                    return serializer.Deserialize(jsonReader, valueType ?? throw new ArgumentNullException(nameof(valueType)));
                }
                catch (JsonException exception)
                {
                    var error = new Error
                    {
                        Code = "client:deserializationFailed",
                        Message = exception.Message,
                        Target = GetJsonPath(exception)
                    };
                    throw new ClientException(error, exception);
                }
            }
        }

        public void Serialize(Stream stream, Type valueType, object value)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (valueType == null)
                throw new ArgumentNullException(nameof(valueType));

            // The final true keeps the caller's stream open after the writer is disposed.
            // Disposing the writer flushes the buffered JSON into the stream.
            using (var streamWriter = new StreamWriter(stream, Utf8NoBomEncoding, BufferSize, true))
            using (var jsonWriter = new JsonTextWriter(streamWriter))
            {
                try
                {
                    serializer.Serialize(jsonWriter, value, valueType);
                }
                catch (JsonException exception)
                {
                    var error = new Error
                    {
                        Code = "client:serializationFailed",
                        Message = exception.Message,
                        Target = GetJsonPath(exception)
                    };
                    throw new ClientException(error, exception);
                }
            }
        }

        /// <summary>
        /// Only serialization and reader exceptions expose a Path; any other JsonException yields a
        /// null Target.
        /// </summary>
        private static string GetJsonPath(JsonException exception)
        {
            switch (exception)
            {
                case JsonSerializationException jsonSerializationException:
                    return jsonSerializationException.Path;
                case JsonReaderException jsonReaderException:
                    return jsonReaderException.Path;
                default:
                    return null;
            }
        }
    }
}
