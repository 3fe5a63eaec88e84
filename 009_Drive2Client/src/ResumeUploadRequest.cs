/*
 * Wraps the upload id for a resume call. Only null is rejected here, and a blank id is caught when
 * ResumeAsync validates it.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class ResumeUploadRequest
    {
        public ResumeUploadRequest([NotNull] string uploadId)
        {
            UploadId = uploadId ?? throw new ArgumentNullException(nameof(uploadId));
        }

        [NotNull]
        public string UploadId { get; }
    }
}
