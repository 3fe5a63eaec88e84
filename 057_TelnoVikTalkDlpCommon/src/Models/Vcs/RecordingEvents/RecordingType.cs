/*
 * Kinds of recording: Cloud is 1 and Local is 2, so zero names neither.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs.RecordingEvents;

public enum RecordingType
{
    Cloud = 1,
    Local = 2
}
