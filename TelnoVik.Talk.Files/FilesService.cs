/*
 * Copies the whole upload into memory, reads image dimensions when the declared type starts with
 * "image/", writes the bytes to the "files" storage under the domain/key path, and only then adds
 * the description to MongoDB.
 */
using Backyard.Data;
using Backyard.Files;
using StbImageSharp;
using TelnoVik.Talk.Files.Domain;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Files;

public class FilesService(IFileStorageFactory storageFactory, IExtendedRepository<Domain.File> files) : IFilesService
{
    public const string StorageName = "files";
    private const int KeyLength = 24;

    public async Task<Domain.File> Upload(UserDomain domain, FileUploadParams uploadParams)
    {
        using var content = new MemoryStream();
        // Buffering lets the content be read twice and gives its size.
        await uploadParams.Stream.CopyToAsync(content);
        content.Position = 0;

        var contentType = uploadParams.ContentType ?? "application/octet-stream";
        // The check is case-sensitive, so "Image/png" is not sniffed; content that isn't a
        // recognised picture yields no info and is stored as a Document.
        var imageInfo = contentType.StartsWith("image/") ? ImageInfo.FromStream(content) : null;
        content.Position = 0;

        Domain.File file = imageInfo is { } info
                               ? new Image { Width = info.Width, Height = info.Height }
                               : new Document();
        file.Key = IdGenerator.Generate(KeyLength);
        file.DomainId = domain.Id;
        file.FileName = uploadParams.FileName;
        file.ContentType = contentType;
        file.Size = content.Length;
        file.CreatedBy = uploadParams.UserId;
        file.CreatedDate = DateTime.UtcNow;

        await storageFactory.GetStorage(StorageName).UploadFileAsync(content, file.GetPath());
        await files.AddAsync(file);
        return file;
    }
}
