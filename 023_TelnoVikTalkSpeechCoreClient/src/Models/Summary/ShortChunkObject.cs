/*
 * Internal immutable record pairing a headline with its summary text.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

internal record ShortChunkObject(string Headline, string Summary);
