/*
 * Immutable titled topic whose content type the caller picks through the generic parameter.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public record SummaryTopic<TContentType>(string Title, TContentType Content);
