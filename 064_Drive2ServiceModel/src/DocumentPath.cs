/*
 * A document path kept as its non-empty segments, built only through Arbitrary and written to and
 * read from JSON as one slash-joined string by DocumentPathJsonConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Путь к документу: сегменты, разделенные '/'.
    /// </summary>
    [JsonConverter(typeof(DocumentPathJsonConverter))]
    public class DocumentPath
    {
        private DocumentPath(IReadOnlyList<string> segments)
        {
            Segments = segments;
        }

        public static DocumentPath Arbitrary(string path)
        {
            // Empty segments are dropped, so "/a//b/" becomes ["a", "b"] and prints as "a/b".
            var segments = (path ?? throw new ArgumentNullException(nameof(path))).Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
            // Inputs such as "", "/" or "//" leave no segments and throw.
            if (segments.Length == 0)
                throw new ArgumentException("Path must have at least one segment", nameof(path));
            return new DocumentPath(segments);
        }

        public IReadOnlyList<string> Segments { get; }

        public override string ToString() => string.Join("/", Segments);
    }

    public class DocumentPathJsonConverter : JsonConverter<DocumentPath>
    {
        /// <summary>
        /// A null path is written as JSON null.
        /// </summary>
        public override void WriteJson(JsonWriter writer, DocumentPath value, JsonSerializer serializer) =>
            writer.WriteValue(value?.ToString());

        /// <summary>
        /// Any non-string token, including null, reads as null; a string goes through Arbitrary, so
        /// "" or "/" throws during deserialization.
        /// </summary>
        public override DocumentPath ReadJson(JsonReader reader, Type objectType, DocumentPath existingValue,
            bool hasExistingValue, JsonSerializer serializer) =>
            reader.Value is string path ? DocumentPath.Arbitrary(path) : null;
    }
}
