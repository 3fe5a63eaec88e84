/*
 * Carries a transcription and a name submitted together and checks their structure. The attributes
 * cover presence of the transcription and a non-blank name. Validate walks tracks, chunks,
 * alternatives and words through nested local iterators that yield every error found instead of
 * stopping at the first. Descent into a level stops only where a null item or a null child
 * collection leaves nothing further to check.
 */
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

public class RecordWithTranscriptionForm : IValidatableObject
{
    [Required]
    public required TranscriptionResult Transcription { get; init; }

    [NotEmptyOrWhitespace]
    public required string Name { get; init; }

    /// <summary>
    /// The result is lazy, so the checks run only as the caller enumerates it. A null or empty
    /// Tracks array yields that single error and nothing else.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        if (Transcription.Tracks is not { Length: > 0 })
            return [new ValidationResult("'Tracks' must not be empty.")];

        // SelectMany concatenates the errors of every track in order, so two bad tracks produce
        // both sets of messages.
        return Transcription.Tracks.SelectMany(ValidateTrack);

        static IEnumerable<ValidationResult> ValidateTrack(TranscriptionTrack track)
        {
#pragma warning disable CA1031
            // A null track yields one error and ends this track's checks, because none of its
            // members can be read.
            if (track == null)
            {
                yield return new ValidationResult("Track must not be null.");
                yield break;
            }

            if (track.ChannelIndex < 0)
                yield return new ValidationResult("'Channel Index' must be greater than or equal to '0'.");

            if (track.SpeakerIndex < 0)
                yield return new ValidationResult("'Speaker Index' must be greater than or equal to '0'.");

            // The range is inclusive at both ends: 0 and 1 pass, while 1.01 or -0.1 fail.
            if (track.Confidence is < 0 or > 1)
                yield return new ValidationResult("'Confidence' must be between 0 and 1.");

            // Only null is rejected here. An empty chunk array passes and simply contributes no
            // errors.
            if (track.Chunks == null)
            {
                yield return new ValidationResult("'Chunks' must not be empty.");
                yield break;
            }

            foreach (var result in track.Chunks.SelectMany(ValidateChunk))
                yield return result;
#pragma warning restore CA1031
        }

        static IEnumerable<ValidationResult> ValidateChunk(TranscriptionChunk chunk)
        {
#pragma warning disable CA1031
            if (chunk == null)
            {
                yield return new ValidationResult("Chunk must not be null.");
                yield break;
            }

            foreach (var result in ValidateTiming(chunk.StartTime, chunk.EndTime))
                yield return result;

            // Unlike chunks and words, alternatives must be non-null and also non-empty. The check
            // stops here because there is nothing to descend into.
            if (chunk.Alternatives is not { Length: > 0 })
            {
                yield return new ValidationResult("'Alternatives' must not be empty.");
                yield break;
            }

            foreach (var result in chunk.Alternatives.SelectMany(ValidateAlternative))
                yield return result;
#pragma warning restore CA1031
        }

        static IEnumerable<ValidationResult> ValidateAlternative(TranscriptionAlternative alternative)
        {
#pragma warning disable CA1031
            if (alternative == null)
            {
                yield return new ValidationResult("Alternative must not be null.");
                yield break;
            }

            if (string.IsNullOrEmpty(alternative.Transcript))
                yield return new ValidationResult("'Transcript' must not be empty.");

            if (alternative.Confidence is < 0 or > 1)
                yield return new ValidationResult("'Confidence' must be between 0 and 1.");

            // As with chunks, only null stops validation. An empty Words array yields no errors.
            if (alternative.Words == null)
            {
                yield return new ValidationResult("'Words' must not be empty.");
                yield break;
            }

            foreach (var result in alternative.Words.SelectMany(ValidateWord))
                yield return result;
#pragma warning restore CA1031
        }

        static IEnumerable<ValidationResult> ValidateWord(TranscriptionWord word)
        {
#pragma warning disable CA1031
            if (word == null)
            {
                yield return new ValidationResult("Word must not be null.");
                yield break;
            }

            if (string.IsNullOrEmpty(word.Word))
                yield return new ValidationResult("'Word' must not be empty.");

            foreach (var result in ValidateTiming(word.StartTime, word.EndTime))
                yield return result;

            if (word.Confidence is < 0 or > 1)
                yield return new ValidationResult("'Confidence' must be between 0 and 1.");
#pragma warning restore CA1031
        }

        // A missing time counts as invalid. A bad start does not stop the end checks, but a bad
        // end skips the ordering check.
        static IEnumerable<ValidationResult> ValidateTiming(TimeSpan? startTime, TimeSpan? endTime)
        {
            if (startTime == null || startTime < TimeSpan.Zero)
                yield return new ValidationResult("'Start Time' must be greater than or equal to '0'.");

            if (endTime == null || endTime < TimeSpan.Zero)
            {
                yield return new ValidationResult("'End Time' must be greater than or equal to '0'.");
                yield break;
            }

            // This is a lifted comparison, so it is false when startTime is null. For example,
            // start null with end 3 s yields only the start error, while start 5 s with end 3 s
            // yields only this one.
            if (endTime < startTime)
                yield return new ValidationResult("'End Time' must be greater than or equal to 'Start Time'.");
        }
    }
}
