/*
 * Immutable description of a transcoding job and its per-file outputs, read from JSON held in
 * metadata. A public constructor takes every field and turns a null file list into an empty array.
 * The private constructor, used by Create and Empty, leaves all values at their defaults.
 * FileTranscodingInfo checks its path and quality when it is built, so each file entry needs both.
 */
using System;

namespace Backyard.Barrel.Integration
{
    public class TranscodingInfo
    {
        /// <summary>
        /// The parameterless constructor is private, so Json.NET builds instances through this one
        /// and matches JSON properties to parameter names. A JSON document with no files therefore
        /// yields an empty array here.
        /// </summary>
        public TranscodingInfo(
            TranscodingStatus status,
            int progress,
            int duration,
            string aspectRatio,
            int frameHeight,
            FileTranscodingInfo[] files,
            string previewPath,
            TranscodingErrorDetails errorDetails)
        {
            Status = status;
            Progress = progress;
            Duration = duration;
            AspectRatio = aspectRatio;
            FrameHeight = frameHeight;
            Files = files ?? Array.Empty<FileTranscodingInfo>();
            PreviewPath = previewPath;
            ErrorDetails = errorDetails;
        }

        /// <summary>
        /// Leaves Status as Waiting, numbers at 0 and Files null.
        /// </summary>
        private TranscodingInfo()
        {
        }

        /// <summary>
        /// Assigns files as given, so a null array stays null here, unlike in the full constructor.
        /// </summary>
        public static TranscodingInfo Create(FileTranscodingInfo[] files)
        {
            return new TranscodingInfo
            {
                Files = files
            };
        }

        /// <summary>
        /// A new instance on every read, with Files null and Status Waiting.
        /// </summary>
        public static TranscodingInfo Empty => new TranscodingInfo();

        public TranscodingStatus Status { get; }
        public TranscodingErrorDetails ErrorDetails { get; }
        public int Progress { get; }
        public int Duration { get; }
        public string AspectRatio { get; }
        public int FrameHeight { get; }
        /// <summary>
        /// The private setter exists so that Create can assign Files after using the private
        /// constructor.
        /// </summary>
        public FileTranscodingInfo[] Files { get; private set; }
        public string PreviewPath { get; }
    }

    public class TranscodingErrorDetails
    {
        public TranscodingErrorDetails(
            TranscodingErrorCode code,
            string description)
        {
            Code = code;
            Description = description;
        }

        public TranscodingErrorCode Code { get; }
        public string Description { get; }
    }

    /// <summary>
    /// Status and progress of one output file at one quality.
    /// </summary>
    public class FileTranscodingInfo
    {
        public string FilePath { get; }

        public string Quality { get; }

        public TranscodingStatus Status { get; }

        /// <summary>
        /// Not range-checked; any int is stored as given.
        /// </summary>
        public int Progress { get; }

        public FileTranscodingInfo(string filePath, string quality, TranscodingStatus status, int progress)
        {
            // Both checks also run during deserialization, so a file entry missing its path or
            // quality makes reading throw ArgumentException.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException($"Value cannot be null or empty.", nameof(filePath));
            }

            if (string.IsNullOrEmpty(quality))
            {
                throw new ArgumentException($"Value cannot be null or empty.", nameof(quality));
            }

            FilePath = filePath;
            Quality = quality;
            Status = status;
            Progress = progress;
        }
    }
}
