/*
 * Uploads form files to the files service for one domain and user, keeping the stored File
 * records. Upload first decides whether an image must become JPEG: either its content type maps to
 * an extension outside SupportedImageExtensions, or its file name ends in HEIC/HEIF. Such a stream
 * is read fully into memory and sent to the image processing client. It is then replaced by the
 * JPEG result or, if conversion fails, by the buffered original bytes. Each result is appended to
 * _list, which GetMeta returns as a copy once uploads are done.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using MimeKit;

using TelnoVik.Talk.Client.ImageProcessing;
using TelnoVik.Talk.Client.ImageProcessing.Model;
using TelnoVik.Talk.Common.Host.FormHandling;
using TelnoVik.Talk.Files;
using TelnoVik.Talk.Files.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

using File = TelnoVik.Talk.Files.Domain.File;

namespace TelnoVik.Talk.Whiteboards.Services
{
    public class WhiteboardFileUploader : IFileUploader
    {
        private static readonly IReadOnlyCollection<string> SupportedImageExtensions = new[] {".jpg", ".jpeg", ".png", ".gif", ".svg", ".bmp", ".webp"};
        private static readonly IReadOnlyCollection<string> ImageExtensionsRequiringConversion = new[] {".heic", ".heif"};

        private readonly IFilesService _filesService;
        private readonly IImageProcessingClient _imageProcessingClient;
        private readonly UserDomain _domain;
        private readonly string _userId;
        /// <summary>
        /// Grows with each Upload call and is never cleared.
        /// </summary>
        private readonly List<File> _list = new List<File>();

        public WhiteboardFileUploader(IFilesService filesService, IImageProcessingClient imageProcessingClient, UserDomain domain, string userId)
        {
            _filesService = filesService;
            _imageProcessingClient = imageProcessingClient;
            _domain = domain;
            _userId = userId;
        }

        public async Task Upload(string fileName, string contentType, Stream stream)
        {
            // False when the type isn't an image or MimeKit knows no extension for it, so an
            // unrecognized image type is uploaded as is.
            var isUnsupportedImage = IsImage(contentType)
                                     && MimeTypes.TryGetExtension(contentType, out var imageExtension)
                                     && !SupportedImageExtensions.Contains(imageExtension);
            // HEIC and HEIF are caught by the file name as well, because browsers often send such
            // files with a generic content type. The comparison ignores case, so ".HEIC" matches as
            // well.
            var requiresConversion = ImageExtensionsRequiringConversion.Contains(new FileInfo(fileName).Extension, System.StringComparer.OrdinalIgnoreCase);

            if (isUnsupportedImage | requiresConversion)
            {
                await using var memoryStream = new MemoryStream();
                await stream.CopyToAsync(memoryStream).ConfigureAwait(false);

                var imageBytes = memoryStream.ToArray();
                var jpgStream = await TryConvertImage(imageBytes, contentType, ImageFormat.Jpeg).ConfigureAwait(false);
                // The original stream has already been read to its end, so the fallback is a
                // read-only MemoryStream over the same bytes.
                stream = jpgStream ?? new MemoryStream(imageBytes, false);
            }

            var uploadParams = FileUploadParams.Create(stream, fileName, contentType, _userId);
            var result = await _filesService.Upload(_domain, uploadParams).ConfigureAwait(false);
            _list.Add(result);
        }

        /// <summary>
        /// Form fields are ignored; nothing is collected from them.
        /// </summary>
        public void AddData(string key, string value)
        {
        }

        public Task Completed()
        {
            return Task.CompletedTask;
        }

        public IReadOnlyCollection<File> GetMeta()
        {
            // Returns a copy, so later uploads don't change a result that was already handed out.
            return _list.ToArray();
        }
        
        /// <summary>
        /// Any conversion error yields null instead of an exception, letting the upload go on with
        /// the original bytes.
        /// </summary>
        private async Task<Stream?> TryConvertImage(byte[] imageBytes, string contentType, ImageFormat format)
        {
            try
            {
                return await _imageProcessingClient.ConvertImage(imageBytes, contentType, format).ConfigureAwait(false);
            }
            catch
            {
                return null;
            }
        }

        private static bool IsImage(string contentType)
        {
            // A prefix test: image/heic matches, application/octet-stream does not.
            return contentType.StartsWith("image/");
        }
    }
}
