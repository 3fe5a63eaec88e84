/*
 * Wrapper bodies for requisites requests. RequisitesJsonRequest and IdsJsonRequest are written as
 * an object with one property. PatchJsonRequest is routed through PatchJsonRequestConverter, which
 * writes only its Content, so the wrapper adds no level to the JSON.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites.Requests.Json
{
    /// <summary>
    /// Body {"requisites": ...}.
    /// </summary>
    public class RequisitesJsonRequest<T>
    {
        public RequisitesJsonRequest(T requisites) => Requisites = requisites;

        public T Requisites { get; }
    }

    /// <summary>
    /// Body {"ids": [...]}.
    /// </summary>
    public class IdsJsonRequest<T>
    {
        public IdsJsonRequest(T ids) => Ids = ids;

        public T Ids { get; }
    }

    /// <summary>
    /// A patch body: written as the patch content itself.
    /// </summary>
    [JsonConverter(typeof(PatchJsonRequestConverter))]
    public class PatchJsonRequest<T>
    {
        public PatchJsonRequest(T content) => Content = content;

        public T Content { get; }
    }

    internal class PatchJsonRequestConverter : JsonConverter
    {
        /// <summary>
        /// CanRead false tells Newtonsoft not to use this converter for reading, so ReadJson is not
        /// reached during deserialization.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType) =>
            objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(PatchJsonRequest<>);

        /// <summary>
        /// Reflection finds Content by name on the closed type, so
        /// PatchJsonRequest&lt;PatchContent&gt; writes the PatchContent itself, using the caller's
        /// serializer and its settings.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer) =>
            serializer.Serialize(writer, value.GetType().GetProperty(nameof(PatchJsonRequest<object>.Content)).GetValue(value));

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
