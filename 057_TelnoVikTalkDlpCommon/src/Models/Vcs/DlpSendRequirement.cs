/*
 * Result of a DLP check; Satisfied is true when the domain allows sending.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public record struct DlpSendRequirement(bool Satisfied);
