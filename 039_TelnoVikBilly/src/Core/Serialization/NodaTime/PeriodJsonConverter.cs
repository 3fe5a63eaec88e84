/*
 * Converts a NodaTime Period to and from a flat JSON object with one field per unit. It writes
 * through the public unit properties and rebuilds through a non-public ten-parameter Period
 * constructor found by reflection. Reading treats missing fields as zero through
 * JsonPropertyHelper, so a partial object still yields a Period.
 */
using JetBrains.Annotations;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NodaTime;

using System.Linq;

namespace TelnoVik.Billy.Core.Serialization.NodaTime
{
    [SerializationHint]
    internal class PeriodJsonConverter : JsonConverter<Period>
    {
        /// <summary>
        /// The first non-public instance constructor with ten parameters is used. ReadJson passes
        /// its arguments by position, so their order and types (four int, then six long) must match
        /// that constructor.
        /// </summary>
        [NotNull]
        private static readonly System.Reflection.ConstructorInfo periodContructor = typeof (Period).GetConstructors(
                                                                                                       System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                                                                                   .FirstOrDefault(info => info.GetParameters().Length == 10)
                                                                                      ?? throw new System.InvalidOperationException("Can't find Period Constructor");

        public override void WriteJson(JsonWriter writer, Period value, JsonSerializer serializer)
        {
            // Period is a class, so a null reference is written as JSON null.
            if (value is null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();
            JsonPropertyHelper.WriteProperty(writer, "years", value.Years);
            JsonPropertyHelper.WriteProperty(writer, "months", value.Months);
            JsonPropertyHelper.WriteProperty(writer, "weeks", value.Weeks);
            JsonPropertyHelper.WriteProperty(writer, "days", value.Days);
            JsonPropertyHelper.WriteProperty(writer, "hours", value.Hours);
            JsonPropertyHelper.WriteProperty(writer, "minutes", value.Minutes);
            JsonPropertyHelper.WriteProperty(writer, "seconds", value.Seconds);
            JsonPropertyHelper.WriteProperty(writer, "milliseconds", value.Milliseconds);
            JsonPropertyHelper.WriteProperty(writer, "ticks", value.Ticks);
            // The nanosecond count goes under the key "nanosDays", which ReadJson reads back; both
            // sides must use the same key for a round trip.
            JsonPropertyHelper.WriteProperty(writer, "nanosDays", value.Nanoseconds);
            writer.WriteEndObject();
        }

        public override Period ReadJson(JsonReader reader, System.Type objectType, Period existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Any token other than an object start, including null, returns existingValue as is.
            if (reader.TokenType != JsonToken.StartObject)
                return existingValue;
            var jobj = JObject.Load(reader);
            var properties = jobj.Properties().ToDictionary(property => property.Name, property => property.Value);
            // Example: {"years":1,"days":2} reads as years 1 and days 2, with every other unit 0.
            var years = JsonPropertyHelper.ReadProperty<int>(properties, "years");
            var months = JsonPropertyHelper.ReadProperty<int>(properties, "months");
            var weeks = JsonPropertyHelper.ReadProperty<int>(properties, "weeks");
            var days = JsonPropertyHelper.ReadProperty<int>(properties, "days");
            var hours = JsonPropertyHelper.ReadProperty<long>(properties, "hours");
            var minutes = JsonPropertyHelper.ReadProperty<long>(properties, "minutes");
            var seconds = JsonPropertyHelper.ReadProperty<long>(properties, "seconds");
            var milliseconds = JsonPropertyHelper.ReadProperty<long>(properties, "milliseconds");
            var ticks = JsonPropertyHelper.ReadProperty<long>(properties, "ticks");
            var nanoseconds = JsonPropertyHelper.ReadProperty<long>(properties, "nanosDays");

            // Invoke returns object, and a result that is not a Period throws. If the constructor
            // itself throws, reflection wraps that exception in TargetInvocationException.
            return periodContructor.Invoke(
                new object[]
                {
                    years, months, weeks, days,
                    hours, minutes, seconds, milliseconds, ticks, nanoseconds
                }) as Period ?? throw new System.InvalidOperationException("Can't create period");
        }
    }
}
