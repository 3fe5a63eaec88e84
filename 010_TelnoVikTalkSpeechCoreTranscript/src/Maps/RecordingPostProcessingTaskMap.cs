/*
 * Maps recording post-processing tasks to the Records MongoDB collection. Their string ids are
 * generated and serialized through the legacy-GUID string pair.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Serializers;

namespace TelnoVik.Talk.SpeechCore.Transcript.Maps;

internal class RecordingPostProcessingTaskMap : MongoClassMap<RecordingPostProcessingTask>
{
    public RecordingPostProcessingTaskMap()
    {
        ToCollection("Records");

        // The summarization and transcription result maps use the same generator and serializer,
        // so ids in these collections share one format.
        MapIdMember(x => x.Id)
           .SetIdGenerator(CSharpLegacyGuidStringIdGenerator.Instance)
           .SetSerializer(CSharpLegacyGuidStringSerializer.Instance);
    }
}
