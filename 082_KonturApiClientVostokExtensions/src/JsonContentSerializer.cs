/*
 * JSON implementation of IContentSerializer built on Newtonsoft.Json. By default it writes
 * camelCase names, omits null members and ignores unknown members on read; callers may supply
 * their own settings and writer buffer size. Both directions wrap JsonException in a
 * ClientException that carries a client-prefixed code and the JSON path as target. This lets
 * ResponseExtensions.TryReadAs catch a single exception type.
 */
using System;
using System.IO;
using System.Text;

using Kontur.Api.Client.Errors;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public class JsonContentSerializer : IContentSerializer
    {
        /// <summary>
        /// Writes UTF-8 without a byte-order mark. The second argument makes invalid characters
        /// throw rather than being silently replaced.
        /// </summary>
        private static readonly Encoding Utf8NoBomEncoding = new UTF8Encoding(false, true);

        /// <summary>
        /// Shared by every instance made with the parameterless constructor.
        /// </summary>
        private static readonly JsonSerializerSettings DefaultSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        private readonly JsonSerializer serializer;
        private readonly int bufferSize;

        public JsonContentSerializer() : this(DefaultSettings)
        {
        }

        public JsonContentSerializer(JsonSerializerSettings settings, int bufferSize = 4096)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // The buffer size goes to StreamWriter as its character buffer, so zero or negative
            // values are rejected up front.
            if (bufferSize < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            serializer = JsonSerializer.Create(settings);
            this.bufferSize = bufferSize;
        }

        public string ContentType => "application/json";

        public object Deserialize(Stream stream, Type valueType)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (valueType == null)
            {
                throw new ArgumentNullException(nameof(valueType));
            }

            // Disposing the StreamReader also closes the stream passed in, so the caller's stream
            // cannot be reused after reading.
            using (var streamReader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                try
                {
                    return serializer.Deserialize(jsonReader, valueType);
                }
                catch (JsonException exception)
                {
                    // Deserialization failures surface as client:deserializationFailed, with
                    // Target set to the path where reading stopped when one is known.
                    throw new ClientException(new Error
                    {
                        Code = "client:deserializationFailed",
                        Message = exception.Message,
                        Target = GetJsonPath(exception)
                    }, exception);
                }
            }
        }

        public void Serialize(Stream stream, Type valueType, object value)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            if (valueType == null)
            {
                throw new ArgumentNullException(nameof(valueType));
            }

            // leaveOpen is true so the caller's stream survives. Disposal at the end of the block
            // flushes the buffered text into it, which must happen before the caller reads its
            // length.
            using (var streamWriter = new StreamWriter(stream, Utf8NoBomEncoding, bufferSize, true))
            using (var jsonWriter = new JsonTextWriter(streamWriter))
            {
                try
                {
                    serializer.Serialize(jsonWriter, value, valueType);
                }
                catch (JsonException exception)
                {
                    throw new ClientException(new Error
                    {
                        Code = "client:serializationFailed",
                        Message = exception.Message,
                        Target = GetJsonPath(exception)
                    }, exception);
                }
            }
        }

        /// <summary>
        /// Only reader and writer exceptions expose a path here; any other JsonException gets a
        /// null target.
        /// </summary>
        private static string GetJsonPath(JsonException exception)
        {
            if (exception is JsonReaderException jsonReaderException)
            {
                return jsonReaderException.Path;
            }

            if (exception is JsonWriterException jsonWriterException)
            {
                return jsonWriterException.Path;
            }

            return null;
        }
    }
}
