/*
 * Maps recording transcription results to the RecordTranscriptions MongoDB collection. Their
 * string ids are generated and serialized through the legacy-GUID string pair.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Serializers;

namespace TelnoVik.Talk.SpeechCore.Transcript.Maps;

internal class RecordingTranscriptionResultMap : MongoClassMap<RecordingTranscriptionResult>
{
    public RecordingTranscriptionResultMap()
    {
        ToCollection("RecordTranscriptions");

        // Because the repository filters on transcriptionId.ToString(), it relies on ids written
        // in this string format.
        MapIdMember(x => x.Id)
           .SetIdGenerator(CSharpLegacyGuidStringIdGenerator.Instance)
           .SetSerializer(CSharpLegacyGuidStringSerializer.Instance);
    }
}
