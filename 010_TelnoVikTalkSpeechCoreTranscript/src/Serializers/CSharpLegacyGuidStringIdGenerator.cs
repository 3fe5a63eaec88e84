/*
 * MongoDB id generator that assigns each document lacking an id a new GUID in string form.
 */
using MongoDB.Bson.Serialization;
namespace TelnoVik.Talk.SpeechCore.Transcript.Serializers;
internal class CSharpLegacyGuidStringIdGenerator : IIdGenerator
{
    public static readonly CSharpLegacyGuidStringIdGenerator Instance = new();
    public object GenerateId(object container, object document) =>
        Guid.NewGuid().ToString();
    /// <summary>
    /// A null or zero-length string counts as empty.
    /// </summary>
    public bool IsEmpty(object id) =>
        id is null or string { Length: 0 };
}
