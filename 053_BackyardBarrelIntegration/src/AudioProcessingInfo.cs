/*
 * Data shapes for the outcome of audio processing: an overall status, a duration, per-stream
 * codec, duration and bit rate, and error details with a code and description. Waiting and
 * Processing are ready-made instances that set only the status.
 */
namespace Backyard.Barrel.Integration
{
    public class AudioProcessingInfo
    {
        public TranscodingStatus Status { get; set; }
        public int DurationInSeconds { get; set; }
        public AudioStreamInfo[] Streams { get; set; }
        /// <summary>
        /// Set only when something assigns it; neither factory property fills it.
        /// </summary>
        public AudioProcessingErrorDetails ErrorDetails { get; set; }

        /// <summary>
        /// The expression body builds a new instance on every read, so a caller that changes one
        /// result never affects another.
        /// </summary>
        public static AudioProcessingInfo Waiting =>
            new AudioProcessingInfo
            {
                Status = TranscodingStatus.Waiting,
            };

        public static AudioProcessingInfo Processing =>
            new AudioProcessingInfo
            {
                Status = TranscodingStatus.Processing,
            };
    }

    public class AudioStreamInfo
    {
        public string CodecName { get; set; }
        public int DurationInSeconds { get; set; }
        public int BitRate { get; set; }
    }

    public class AudioProcessingErrorDetails
    {
        public AudioProcessingErrorDetails(
            AudioProcessingErrorCode code,
            string description)
        {
            Code = code;
            Description = description;
        }

        public AudioProcessingErrorCode Code { get; }
        public string Description { get; }
    }
}
