/*
 * Request parameters that say whether a record needs a summary and, optionally, which summary type
 * to produce.
 */
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Transcript.Models;

public class RecordSummarizationParameters
{
    [Required]
    public bool RequiresSummary { get; set; }

    public SummaryType? Type { get; set; }
}
