using MongoDB.Bson.Serialization;

namespace TelnoVik.Talk.MongoDb.Extensions;

public static class IdGenerators
{
    /// <summary>
    /// Gives an empty string id a new Guid in its string form.
    /// </summary>
    public class StringGuidGenerator : IIdGenerator
    {
        public static readonly StringGuidGenerator Instance = new();

        public object GenerateId(object container, object document) => Guid.NewGuid().ToString();

        public bool IsEmpty(object? id) => string.IsNullOrEmpty((string?)id);
    }
}
