/*
 * Converts a WhiteboardUpdateGroup to and from JSON shaped as {domainId, boardId, update: [...]}.
 * Each update entry is one property change carrying objId, prop, type, an optional rev and nonce,
 * and a value under "v". Read walks the tokens by hand and gives the update array to
 * ReadArrayOfProperties, which calls ReadProperty for each object. ReadProperty in turn hands the
 * "v" value to WhiteboardPropertyValueConverter.ReadValue. Write mirrors that path and checks each
 * id, name and type against the WhiteboardUpdateGroupHelper length limits before writing it.
 */
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Converters;

public class WhiteboardUpdateGroupConverter : JsonConverter<WhiteboardUpdateGroup>
{
    private static readonly JsonSerializerOptions InternalSerializerOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.Never,
        PropertyNamingPolicy   = JsonNamingPolicy.CamelCase,
        Encoder = JavaScriptEncoder.Create(UnicodeRanges.BasicLatin, UnicodeRanges.Cyrillic)
    };

    /// <summary>
    /// The reader must sit on the group's StartObject. The group is built only on reaching its
    /// closing EndObject. boardId and update must both have appeared, while domainId may be absent
    /// and stays null. If the input ends before the object closes, the final throw is reached.
    /// </summary>
    public override WhiteboardUpdateGroup Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
            throw new JsonException();

        string?                           boardId  = null;
        string?                           domainId = null;
        List<WhiteboardPropertyBase>?     list     = null;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                if (boardId == null || list == null)
                    throw new JsonException();
                return new WhiteboardUpdateGroup(boardId, list)
                {
                    DomainId = domainId
                };
            }

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                var propertyName = reader.GetString();
                // Moves from the property name to its value token, so each case reads the value in
                // place.
                reader.Read();
                // Unknown property names are skipped together with their whole value, and the
                // loop goes on reading after it.
                switch (propertyName)
                {
                case "boardId":
                {
                    // GetString yields null for a JSON null and throws for a number or any other
                    // non-string token.
                    boardId = reader.GetString();
                    WhiteboardUpdateGroupHelper.ValidateLength("boardId", boardId, WhiteboardUpdateGroupHelper.MaxIdLength);
                    break;
                }
                case "domainId":
                {
                    domainId = reader.GetString();
                    WhiteboardUpdateGroupHelper.ValidateLength("domainId", domainId, WhiteboardUpdateGroupHelper.MaxIdLength);
                    break;
                }
                case "update":
                    // The reader is on the array's StartArray here. ReadArrayOfProperties consumes
                    // up to its EndArray, so the outer loop resumes at the next property.
                    list = ReadArrayOfProperties(ref reader);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    /// <summary>
    /// Writes domainId, then boardId, then the update array, in that fixed order, and flushes the
    /// writer before returning.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, WhiteboardUpdateGroup value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        WhiteboardUpdateGroupHelper.ValidateLength("DomainId", value.DomainId, WhiteboardUpdateGroupHelper.MaxIdLength);
        writer.WriteString("domainId", value.DomainId);
        WhiteboardUpdateGroupHelper.ValidateLength("BoardId", value.BoardId, WhiteboardUpdateGroupHelper.MaxIdLength);
        writer.WriteString("boardId", value.BoardId);

        writer.WritePropertyName("update");
        writer.WriteStartArray();
        foreach (var property in value.Update)
            switch (property)
            {
            case WhiteboardSingleProperty singleProperty:
                WriterSingleProperty(writer, singleProperty);
                break;
            case WhiteboardGroupProperty:
                throw new NotImplementedException();
            }

        writer.WriteEndArray();

        writer.WriteEndObject();
        writer.Flush();
    }

    /// <summary>
    /// Expects StartArray and returns at the matching EndArray. ReadProperty parses each object
    /// element and leaves the reader on that object's EndObject, and scalar elements are ignored.
    /// An empty array gives an empty list, which still passes Read's non-null check.
    /// </summary>
    private List<WhiteboardPropertyBase> ReadArrayOfProperties(ref Utf8JsonReader reader)
    {
        if (reader.TokenType != JsonTokenType.StartArray)
            throw new JsonException();

        var list = new List<WhiteboardPropertyBase>();
        while (reader.Read())
            switch (reader.TokenType)
            {
            case JsonTokenType.EndArray:
                return list;
            case JsonTokenType.StartObject:
                list.Add(ReadProperty(ref reader));
                break;
            }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    /// <summary>
    /// Reads one update object, starting just after its StartObject. objId, prop and type are
    /// required, and at EndObject the first missing one throws. rev, nonce and v are optional, so
    /// Value can stay null. The result is always a WhiteboardSingleProperty, because the JSON has
    /// no field that selects another kind.
    /// </summary>
    private WhiteboardPropertyBase ReadProperty(ref Utf8JsonReader reader)
    {
        string?                             type     = null;
        string?                             objId    = null;
        string?                             prop     = null;
        string?                             nonce    = null;
        int?                                rev      = null;
        WhiteboardPropertyValueBase? value    = null;

        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                if (objId == null) throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
                return new WhiteboardSingleProperty()
                {
                    ObjId = objId ?? throw new JsonException("Свойство objId не задано"),
                    Name  = prop ?? throw new JsonException("Свойство prop не задано"),
                    Type  = type ?? throw new JsonException("Свойство type не задано"),
                    Nonce = nonce,
                    Rev   = rev,
                    Value = value
                };
            }

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                var propertyName = reader.GetString();
                reader.Read();
                switch (propertyName)
                {
                case "type":
                {
                    type = reader.GetString();
                    WhiteboardUpdateGroupHelper.ValidateLength("type", type, WhiteboardUpdateGroupHelper.MaxTypeLength);
                    break;
                }
                case "objId":
                {
                    objId = reader.GetString();
                    WhiteboardUpdateGroupHelper.ValidateLength("objId", objId, WhiteboardUpdateGroupHelper.MaxIdLength);
                    break;
                }
                case "prop":
                {
                    prop = reader.GetString();
                    WhiteboardUpdateGroupHelper.ValidateLength("prop", prop, WhiteboardUpdateGroupHelper.MaxPropLength);
                    break;
                }
                case "nonce":
                {
                    nonce = reader.GetString();
                    // 36 is the same limit WriterSingleProperty applies to Nonce.
                    WhiteboardUpdateGroupHelper.ValidateLength("nonce", nonce, 36);
                    break;
                }
                case "rev":
                    // GetInt32 throws if rev is not an integer that fits in Int32, for example
                    // 3000000000 or 1.5.
                    rev = reader.GetInt32();
                    break;
                case "v":
                    // ReadValue starts on the value's first token. The loop relies on it stopping
                    // on that value's last token, so that the next Read lands on the following
                    // property.
                    value = WhiteboardPropertyValueConverter.ReadValue(ref reader);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    /// <summary>
    /// Always writes objId, prop and type; writes rev only when it is set, and nonce only when it
    /// is non-empty. An empty nonce is therefore dropped instead of being written as "". The "v"
    /// key is always written, and its value goes through WriteValue with InternalSerializerOptions,
    /// not with the caller's options.
    /// </summary>
    private void WriterSingleProperty(Utf8JsonWriter writer, WhiteboardSingleProperty property)
    {
        writer.WriteStartObject();

        WhiteboardUpdateGroupHelper.ValidateLength("ObjId", property.ObjId, WhiteboardUpdateGroupHelper.MaxIdLength);
        writer.WriteString("objId", property.ObjId);
        WhiteboardUpdateGroupHelper.ValidateLength("Name", property.Name, WhiteboardUpdateGroupHelper.MaxPropLength);
        writer.WriteString("prop", property.Name);
        WhiteboardUpdateGroupHelper.ValidateLength("Type", property.Type, WhiteboardUpdateGroupHelper.MaxTypeLength);
        writer.WriteString("type", property.Type);

        if (property.Rev is not null)
            writer.WriteNumber("rev", property.Rev.Value);

        if (!string.IsNullOrEmpty(property.Nonce))
        {
            WhiteboardUpdateGroupHelper.ValidateLength("Nonce", property.Nonce, 36);
            writer.WriteString("nonce", property.Nonce);
        }

        writer.WritePropertyName("v");
        WhiteboardPropertyValueConverter.WriteValue(writer, property.Value, InternalSerializerOptions);

        writer.WriteEndObject();
    }
}
