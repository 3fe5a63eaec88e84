/*
 * Immutable record bundling a title, content text, typed topics and tasks.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

internal record ProtocolChunkObject<TTopicContentType>(
    string Title,
    string Content,
    SummaryTopic<TTopicContentType>[] Topics,
    SummaryTask[] Tasks);
