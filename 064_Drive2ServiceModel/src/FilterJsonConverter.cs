/*
 * Stores DriveFilter in JSON as its escaped ToString text and parses that text back, turning a
 * parser FormatException into ValidationException.
 */
using Newtonsoft.Json;

namespace Drive2.ServiceModel
{
    public class FilterJsonConverter : JsonConverter<DriveFilter>
    {
        public override void WriteJson(JsonWriter writer, DriveFilter value, JsonSerializer serializer)
        {
            // For a null value this converter writes nothing.
            if (value == null)
                return;
            writer.WriteValue(value.ToString());
        }

        public override DriveFilter ReadJson(JsonReader reader, System.Type objectType, DriveFilter existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            try
            {
                // A JSON null gives a null reader.Value, so the result is a null filter and no
                // parsing happens.
                return (string)reader.Value is{} filter
                    ? DriveFilter.Parse(filter)
                    : null;
            }
            catch (System.FormatException e)
            {
                // Only FormatException is translated; other exceptions propagate unchanged.
                throw new ValidationException(e.Message, e);
            }
        }
    }
}
