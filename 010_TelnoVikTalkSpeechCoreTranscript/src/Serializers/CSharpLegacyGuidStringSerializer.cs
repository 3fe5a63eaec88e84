/*
 * Maps string properties that hold GUID text to BSON GUID values written in the C# legacy byte
 * order, so such ids are stored as GUIDs but are exposed as strings in code.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.SpeechCore.Transcript.Serializers
{
    //MongoDB can store Guids in different ways: GuidRepresentation specifies the representation used for byte arrays when serializing Guids
    //C#(.NET legacy) - original byte order in .NET Guid
    //https://www.mongodb.com/docs/manual/reference/bson-types/#std-label-document-bson-type-uuid-legacy-csharp
    //https://www.mongodb.com/docs/drivers/csharp/current/fundamentals/serialization/guid-serialization/#c-(.net-legacy)
    internal class CSharpLegacyGuidStringSerializer : SerializerBase<string>
    {
        /// <summary>
        /// A single shared instance, because the serializer keeps no per-call state.
        /// </summary>
        public static readonly CSharpLegacyGuidStringSerializer Instance = new CSharpLegacyGuidStringSerializer();

        public override string Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
        {
            // Reads the BSON value as a legacy-order Guid and returns it in the default "D"
            // format, which is lowercase and hyphenated.
            var guid = GuidSerializer.Deserialize(context, new BsonDeserializationArgs
            {
                NominalType = typeof(Guid)
            });

            return guid.ToString();
        }

        public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, string value)
        {
            // Guid.Parse accepts any standard Guid text format and throws for null or for text
            // that is not a GUID.
            var guid = Guid.Parse(value);
            GuidSerializer.Serialize(context, new BsonSerializationArgs
            {
                NominalType = typeof(Guid)
            }, guid);
        }

        /// <summary>
        /// Pins GuidRepresentation.CSharpLegacy so that reading and writing use the same byte
        /// order.
        /// </summary>
        private static readonly GuidSerializer GuidSerializer = new GuidSerializer(GuidRepresentation.CSharpLegacy);
    }
}
