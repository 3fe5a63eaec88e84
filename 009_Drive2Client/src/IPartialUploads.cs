/*
 * Contract for uploading in steps. Init and InitPatch return an UploadId, Resume reports how many
 * bytes are already uploaded, and UploadPart returns a Document; each call takes its own timeout.
 */
using System;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public interface IPartialUploads
    {
        Task<Drive2Result<UploadId>> InitAsync(InitUploadRequest request, TimeSpan timeout);

        Task<Drive2Result<AlreadyUploadedBytes>> ResumeAsync(ResumeUploadRequest request, TimeSpan timeout);

        Task<Drive2Result<Document>> UploadPartAsync(UploadPartRequest request, TimeSpan timeout);

        Task<Drive2Result<UploadId>> InitPatchAsync(InitPatchUploadRequest request, TimeSpan timeout);
    }
}
