/*
 * Hidden flag together with who hid the item, when and why; those three details are nullable, so a
 * visible item can leave them null.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

public class RecordSummarizationHiddenStatus
{
    public bool IsHidden { get; set; }
    public string? HiddenBy { get; set; }
    public DateTime? HiddenAt { get; set; }
    public string? HiddenReason { get; set; }
}
