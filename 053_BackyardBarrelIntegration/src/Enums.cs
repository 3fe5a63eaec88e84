/*
 * Status and error code enums shared by the transcoding and audio processing info types.
 */
namespace Backyard.Barrel.Integration
{
    public enum TranscodingStatus
    {
        /// <summary>
        /// As the first member, Waiting has the value 0. That makes it the default for an unset
        /// status, and DefaultValueHandling.Ignore leaves it out of written JSON.
        /// </summary>
        Waiting,
        Processing,
        Complete,
        Error
    }

    public enum TranscodingErrorCode
    {
        Unknown,
        InvalidData,
        NoVideoStream,
        ZeroDuration,
    }

    /// <summary>
    /// Same codes as TranscodingErrorCode, with NoAudioStream in place of NoVideoStream, plus
    /// NonStaticVideoStream.
    /// </summary>
    public enum AudioProcessingErrorCode
    {
        Unknown,
        InvalidData,
        NoAudioStream,
        ZeroDuration,
        NonStaticVideoStream
    }

}
