/*
 * Converts DriveFilterEx to and from JSON by handing its FilterNode root to the serializer, so the
 * JSON shape is that of FilterNode.
 */
using Newtonsoft.Json;

namespace Drive2.ServiceModel.ExtendedFilter
{
    public class ExtendedFilterJsonConverter : JsonConverter<DriveFilterEx>
    {
        public override void WriteJson(JsonWriter writer, DriveFilterEx value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value.Root);
        }

        public override DriveFilterEx ReadJson(JsonReader reader, System.Type objectType, DriveFilterEx existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var node = serializer.Deserialize<FilterNode>(reader);

            // A JSON null yields a null filter rather than a wrapper around null.
            return node == null ? null : new DriveFilterEx(node);
        }
    }
}
