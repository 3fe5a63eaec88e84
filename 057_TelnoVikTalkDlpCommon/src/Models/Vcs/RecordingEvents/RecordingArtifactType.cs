/*
 * Kinds of recording artifact, numbered 1 to 4; zero names none.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs.RecordingEvents;

public enum RecordingArtifactType
{
    Recording = 1,
    Protocol = 2,
    Summary = 3,
    Transcription = 4
}
