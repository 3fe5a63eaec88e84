/*
 * Base class for Newtonsoft.Json converters that only read. CanWrite is false, so the serializer
 * writes values itself, and a direct WriteJson call throws.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.Common.Serialization.Converters
{
    public abstract class ReadonlyJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanRead => true;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
