/*
 * Defines the production-calendar data and its JSON mapping. A Count travels as a bare integer
 * through CountConverter, and each day carries a year-month-day date. Each day's attribute list is
 * read and written as plain strings by DayAttributesConverter. DayAttribute instances compare by
 * lowercased name, so attributes parsed from a response match the predefined static values.
 */
using System;
using System.Linq;
using Normativ.PublicApi.Client.Core.Helpers;
using Newtonsoft.Json;

namespace Normativ.PublicApi.Client.Core.ProductionCalendarModel
{
    /// <summary>
    /// The attribute makes the serializer use CountConverter wherever Count appears, so a body of
    /// 12 becomes a Count with Value 12.
    /// </summary>
    [JsonConverter(typeof(CountConverter))]
    public class Count
    {
        public int Value { get; set; }
    }

    internal sealed class CountConverter : JsonConverter
    {
        /// <summary>
        /// A Count is written as its integer; any other value is passed back to the serializer
        /// unchanged.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is Count count)
            {
                serializer.Serialize(writer, count.Value);
                return;
            }
            serializer.Serialize(writer, value);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var value = serializer.Deserialize<int>(reader);
            return new Count { Value = value };
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(Count);
    }

    public sealed class DayAttribute
    {
        /// <summary>
        /// Рабочий день
        /// </summary>
        public static readonly DayAttribute Workday = new DayAttribute("workday:yes");

        /// <summary>
        /// Нерабочий день
        /// </summary>
        public static readonly DayAttribute NonWorkday = new DayAttribute("workday:no");

        /// <summary>
        /// Выходной
        /// </summary>
        public static readonly DayAttribute DayOff = new DayAttribute("dayoff");

        /// <summary>
        /// Праздничный день
        /// </summary>
        public static readonly DayAttribute Holiday = new DayAttribute("holiday");

        /// <summary>
        /// Рабочий день, предпраздничный
        /// </summary>
        public static readonly DayAttribute Reduced = new DayAttribute("reduced");

        /// <summary>
        /// Особый нерабочий день
        /// </summary>
        public static readonly DayAttribute SpecialNonWorkday = new DayAttribute("special:nonworkday");

        /// <summary>
        /// Lowercasing makes new DayAttribute("Holiday") equal Holiday; a null name stays null.
        /// </summary>
        public DayAttribute(string name) => Name = name?.ToLower();

        public string Name { get; }

        public static bool operator ==(DayAttribute left, DayAttribute right) => Equals(left, right);

        public static bool operator !=(DayAttribute left, DayAttribute right) => !Equals(left, right);

        private bool Equals(DayAttribute other) => Name == other.Name;

        /// <summary>
        /// Checks reference first, then compares names. The static operators reach this through
        /// object.Equals, which handles null operands before calling it.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is DayAttribute other && Equals(other);

        /// <summary>
        /// A null name hashes to 0, which matches two null-named attributes being equal.
        /// </summary>
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }

    internal sealed class DayAttributesConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Anything that is not a DayAttribute array, null included, is written as an empty
            // JSON array.
            if (!(value is DayAttribute[] array))
            {
                writer.WriteStartArray();
                writer.WriteEndArray();
            }
            else
                serializer.Serialize(writer, array.Select(a => a.Name).ToArray());
        }

        /// <summary>
        /// A JSON null yields an empty array rather than null.
        /// </summary>
        public override object ReadJson(
            JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
            serializer.Deserialize<string[]>(reader)?.Select(name => new DayAttribute(name)).ToArray()
            ?? new DayAttribute[0];

        public override bool CanConvert(Type objectType) =>
            objectType.IsArray && objectType.GetElementType() == typeof(DayAttribute);
    }

    public class DayInfo
    {
        [JsonConverter(typeof(DateOnlyConverter))]
        public DateTime Date { get; set; }

        [JsonConverter(typeof(DayAttributesConverter))]
        public DayAttribute[] Attributes { get;set; }
    }

    public static class DayInfoExtensions
    {
        /// <summary>
        /// Expects Attributes to be set. The converter gives an empty array for a JSON null, but a
        /// property absent from the body leaves it null.
        /// </summary>
        public static bool Is(this DayInfo dayInfo, DayAttribute attribute) => dayInfo.Attributes.Contains(attribute);

        public static bool IsNot(this DayInfo dayInfo, DayAttribute attribute) => !dayInfo.Is(attribute);
    }

}
