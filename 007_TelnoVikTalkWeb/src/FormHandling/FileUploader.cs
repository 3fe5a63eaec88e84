/*
 * Implements IFileUploader by sending each uploaded form file to the files service, under the
 * domain and user given to the constructor. Each resulting File is recorded in call order.
 */
using TelnoVik.Talk.Common.Host.FormHandling;
using TelnoVik.Talk.Files;
using TelnoVik.Talk.Files.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Web.FormHandling;

public class FileUploader : IFileUploader
{
    private readonly UserDomain      _domain;
    private readonly IFilesService   _filesService;
    private readonly string          _userId;
    /// <summary>
    /// Grows by one per successful Upload. GetMeta returns a copy, so later uploads do not change
    /// arrays already returned.
    /// </summary>
    private readonly List<File>      _list = [];

    public FileUploader(
        IFilesService filesService,
        UserDomain domain,
        string userId)
    {
        _filesService = filesService;
        _domain = domain;
        _userId = userId;
    }

    public async Task Upload(string fileName, string? contentType, Stream stream)
    {
        var uploadParams = FileUploadParams.Create(stream, fileName, contentType, _userId);
        var file = await _filesService.Upload(_domain, uploadParams);
        _list.Add(file);
    }

    public void AddData(string key, string value)
    {
    }

    public Task Completed()
    {
        return Task.CompletedTask;
    }
    public File[] GetMeta()
    {
        return _list.ToArray();
    }
}
