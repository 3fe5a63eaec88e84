/*
 * Converts a NodaTime Interval? to and from a JSON object of day counts and nanosecond-of-day
 * values. It uses reflection on NodaTime's non-public members to read Instant's epoch duration,
 * call a Duration constructor, create Instants and get the instants used for open ends. A presence
 * bit mask records which ends exist, so an unbounded side writes no fields. JsonPropertyHelper
 * supplies the property writes and the missing-means-default reads used here and by the Period
 * converter. The reflected members are looked up once into static fields, and a failed lookup
 * surfaces on first use of the class.
 */
using JetBrains.Annotations;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NodaTime;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace TelnoVik.Billy.Core.Serialization.NodaTime
{
    [SerializationHint]
    internal class IntervalJsonConverter : JsonConverter<Interval?>
    {
        public override void WriteJson(JsonWriter writer, Interval? value, JsonSerializer serializer)
        {
            if (value is null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteStartObject();

            // Bit 1 marks a start and bit 2 an end. A start-only interval writes presence 1 and
            // just the two start fields; a bounded one writes 3 and all four.
            var presence = (value.Value.HasStart ? 1 : 0) |
                           (value.Value.HasEnd ? 2 : 0);
            // Values range from 0 to 3, so the checked byte cast cannot overflow.
            JsonPropertyHelper.WriteProperty(writer, "presence", checked((byte)presence));

            if (value.Value.HasStart)
            {
                // The instant's offset from the epoch is written as two numbers: whole days and
                // the nanosecond within that day.
                var duration = (Duration)(intervalTimeSinceEpochProperty.GetValue(value.Value.Start) ?? throw new InvalidOperationException("Can't get Start TimeSinceEpoch"));
                JsonPropertyHelper.WriteProperty(writer, "startDays", duration.Days);
                JsonPropertyHelper.WriteProperty(writer, "startNanoOfDay", duration.NanosecondOfDay);
            }

            if (value.Value.HasEnd)
            {
                var duration = (Duration)(intervalTimeSinceEpochProperty.GetValue(value.Value.End) ?? throw new InvalidOperationException("Can't get End TimeSinceEpoch"));
                JsonPropertyHelper.WriteProperty(writer, "endDays", duration.Days);
                JsonPropertyHelper.WriteProperty(writer, "endNanoOfDay", duration.NanosecondOfDay);
            }

            writer.WriteEndObject();
        }

        public override Interval? ReadJson(JsonReader reader, Type objectType, Interval? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Any other token, including JSON null, returns existingValue unchanged.
            if (reader.TokenType != JsonToken.StartObject)
                return existingValue;

            var jobj = JObject.Load(reader);
            var properties = jobj.Properties().ToDictionary(property => property.Name, property => property.Value);

            // Absent fields read as default, so a missing presence gives 0 and produces an
            // interval open at both ends.
            var presence = JsonPropertyHelper.ReadProperty<byte>(properties, "presence");

            var startDays = JsonPropertyHelper.ReadProperty<int>(properties, "startDays");
            var startNanoOfDay = JsonPropertyHelper.ReadProperty<long>(properties, "startNanoOfDay");
            // When the start bit is clear, the start fields are read but ignored, and the start is
            // set to the reflected BeforeMinValue instant instead.
            var start = (presence & 1) == 0
                ? beforeMinValue
                : CreateInstant(CreateDuration(startDays, startNanoOfDay));

            var endDays = JsonPropertyHelper.ReadProperty<int>(properties, "endDays");
            var endNanoOfDay = JsonPropertyHelper.ReadProperty<long>(properties, "endNanoOfDay");
            var end = (presence & 2) == 0
                ? afterMaxValue
                : CreateInstant(CreateDuration(endDays, endNanoOfDay));

            // Equal start and end are accepted; only a reversed pair is rejected.
            if (end < start)
                throw new ArgumentException("Serialization data contains end before start");
            return new Interval(start, end);
        }

        private Instant CreateInstant(Duration duration)
        {
            // The method is static, so the target is null. The boxed result is unboxed, and any
            // other result counts as failure.
            var instant = fromUntrustedDurationMethod.Invoke(null, new object[] { duration });
            if (instant is Instant result)
                return result;
            throw new InvalidOperationException("Can't create instant");
        }

        private Duration CreateDuration(int days, long nanos)
        {
            // Both parts are range-checked before the reflected constructor runs; nanos must lie
            // in [0, 86400000000000), that is, within a single day.
            if (days < -16777216 || days > 16777215)
                throw new ArgumentException("Serialized value contains a 'days' value which is out of range");
            if (nanos < 0 || nanos >= 86400000000000L)
                throw new ArgumentException("Serialized value contains a 'nanosecond-of-day' value which is out of range");

            var duration = durationContructor.Invoke(new object[] { days, nanos });
            if (duration is Duration result)
                return result;
            throw new InvalidOperationException("Can't create Duration");
        }

        [NotNull]
        private static ConstructorInfo GetDurationContructor()
        {
            // Takes the first non-public instance constructor with two parameters and relies on it
            // accepting (int days, long nanos) in the order CreateDuration passes them.
            return typeof (Duration).GetConstructors(
                                        BindingFlags.NonPublic | BindingFlags.Instance)
                                    .FirstOrDefault(info => info.GetParameters().Length == 2)
                   ?? throw new InvalidOperationException("Can't find Duration Constructor");
        }

        [NotNull]
        private static object GetInstantField([NotNull] string fieldName)
        {
            // Reads a non-public static field of Instant; a missing field or a null value throws.
            return
                typeof (Instant).GetField(fieldName, BindingFlags.Static | BindingFlags.NonPublic)
                              ?.GetValue(null)
                ?? throw new InvalidOperationException($"Can't find Instant {fieldName}");
        }

        /// <summary>
        /// Static initializers run in textual order during type initialization, so any failed
        /// lookup here or below makes every use of the converter fail.
        /// </summary>
        private static readonly PropertyInfo intervalTimeSinceEpochProperty =
            typeof (Instant).GetProperty("TimeSinceEpoch", BindingFlags.NonPublic | BindingFlags.Instance)
            ?? throw new InvalidOperationException("Can't find Instant TimeSinceEpoch property");

        private static readonly ConstructorInfo durationContructor = GetDurationContructor();

        private static readonly MethodInfo fromUntrustedDurationMethod =
            typeof (Instant).GetMethod("FromUntrustedDuration", BindingFlags.NonPublic | BindingFlags.Static)
            ?? throw new InvalidOperationException("Can't find Instant FromUntrustedDuration method");

        private static readonly Instant beforeMinValue = (Instant)GetInstantField("BeforeMinValue");

        private static readonly Instant afterMaxValue = (Instant)GetInstantField("AfterMaxValue");
    }

    internal static class JsonPropertyHelper
    {
        public static T ReadProperty<T>(Dictionary<string, JToken> properties, string propertyName)
        {
            // A missing property yields default(T), e.g. 0 for int, rather than an error; a
            // present value is converted with JToken.Value<T>.
            if (!properties.TryGetValue(propertyName, out var value))
                return default!;
            return value.Value<T>()!;
        }

        public static void WriteProperty<T>(JsonWriter writer, string propertyName, T propertyValue)
        {
            writer.WritePropertyName(propertyName);
            // T is generic, so this binds to the object overload of WriteValue and the value is
            // boxed before writing.
            writer.WriteValue(propertyValue);
        }
    }
}
