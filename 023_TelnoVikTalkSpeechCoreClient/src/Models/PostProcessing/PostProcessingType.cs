/*
 * Post-processing kinds that can be passed to PostProcessing.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;

public enum PostProcessingType
{
    Pcr,
    Itn,
}
