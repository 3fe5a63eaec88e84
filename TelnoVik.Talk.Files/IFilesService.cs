using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Files;

public interface IFilesService
{
    /// <summary>
    /// Stores the content and returns its description: an Image when the content is a picture, a Document otherwise.
    /// </summary>
    Task<Domain.File> Upload(UserDomain domain, FileUploadParams uploadParams);
}
