/*
 * Makes each Guid and Guid? member it is applied to use the CSharpLegacy binary representation, so
 * those members stop relying on the driver's global Guid setting.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.SpeechCore.Transcript.Conventions;

internal class CSharpLegacyGuidConvention : IMemberMapConvention
{
    public string Name => "SpeechCoreTranscriptCSharpLegacyGuid";

    public void Apply(BsonMemberMap memberMap)
    {
        // Only members whose type is exactly Guid or Guid? match; a Guid[] or List<Guid> member
        // keeps its default serializer.
        if (memberMap.MemberType == typeof(Guid))
            memberMap.SetSerializer(new GuidSerializer(GuidRepresentation.CSharpLegacy));
        else if (memberMap.MemberType == typeof(Guid?))
            memberMap.SetSerializer(new NullableSerializer<Guid>(new GuidSerializer(GuidRepresentation.CSharpLegacy)));
    }
}
