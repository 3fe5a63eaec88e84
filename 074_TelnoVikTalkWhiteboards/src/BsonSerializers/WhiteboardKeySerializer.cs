/*
 * Stores a WhiteboardKey as a BSON subdocument with the fields domainId and boardId, and reads it
 * back. Serialize writes both fields in a fixed order, each through the driver's serializer for
 * the value's runtime type. Deserialize reads the fields in any order and reads each value as a
 * string.
 */
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.BsonSerializers;

public class WhiteboardKeySerializer : StructSerializerBase<WhiteboardKey>
{
    private const string DomainIdBsonName = "domainId";
    private const string BoardIdBsonName = "boardId";

    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, WhiteboardKey value)
    {
        var writer = context.Writer;
        writer.WriteStartDocument();
        writer.WriteName(DomainIdBsonName);
        // GetType() is called on the value itself, so a null DomainId throws here before anything
        // is written for it.
        BsonSerializer.Serialize(writer, value.DomainId.GetType(), value.DomainId);
        writer.WriteName(BoardIdBsonName);
        BsonSerializer.Serialize(writer, value.BoardId.GetType(), value.BoardId);
        writer.WriteEndDocument();
    }

    public override WhiteboardKey Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args)
    {
        string? domainId = null;
        string? boardId = null;

        var reader = context.Reader;
        reader.ReadStartDocument();

        while (reader.ReadBsonType() != BsonType.EndOfDocument)
        {
            var fieldName = reader.ReadName();
            switch (fieldName)
            {
            case DomainIdBsonName:
                domainId = (string?)BsonSerializer.Deserialize(reader, typeof(string));
                break;
            case BoardIdBsonName:
                boardId = (string?)BsonSerializer.Deserialize(reader, typeof(string));
                break;
            }
        }

        reader.ReadEndDocument();

        // A field absent from the document leaves its variable null, and the null-forgiving
        // operators pass that null straight to the WhiteboardKey constructor.
        return new WhiteboardKey(domainId!, boardId!);
    }
}
