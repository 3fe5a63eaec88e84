/*
 * Maps recording summarization results to the RecordSummarizations MongoDB collection. Their
 * string ids are generated and serialized through the legacy-GUID string pair.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Serializers;

namespace TelnoVik.Talk.SpeechCore.Transcript.Maps;

internal class RecordingSummarizationResultMap : MongoClassMap<RecordingSummarizationResult>
{
    public RecordingSummarizationResultMap()
    {
        ToCollection("RecordSummarizations");

        // Because the repository filters on summaryId.ToString(), it relies on ids written in this
        // string format.
        MapIdMember(x => x.Id)
           .SetIdGenerator(CSharpLegacyGuidStringIdGenerator.Instance)
           .SetSerializer(CSharpLegacyGuidStringSerializer.Instance);
    }
}
