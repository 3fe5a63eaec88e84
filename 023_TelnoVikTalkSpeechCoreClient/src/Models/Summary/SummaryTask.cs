/*
 * Immutable record holding a task with its responsible party and deadline, all as strings.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public record SummaryTask(string Task, string Responsible, string Deadline);
