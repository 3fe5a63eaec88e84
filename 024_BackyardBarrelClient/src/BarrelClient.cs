/*
 * Wraps one HTTP service container in async calls for listing folders, reading file info,
 * uploading, copying, downloading whole or ranged content, patching metadata and deleting. Every
 * URL is built from the trimmed host, a route segment, the URL-encoded container name and a path
 * that NormalizeFilePath makes start with a slash. Responses pass through EnsureSuccess, which
 * turns a failed status into BarrelClientException, and then ReadBody, which deserializes the
 * JSON. GetFileAsync and the download paths first check for a 404 whose body is a service error,
 * and return null for it. One HttpClient with fixed default headers is created in the constructor
 * and released by Dispose.
 */
namespace Backyard.Barrel.Client
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using Backyard.Barrel.Integration;
    using Newtonsoft.Json;

    public class BarrelClient: IBarrelClient, IDisposable
    {
        private readonly string _host;
        private readonly string _urlEncodedContainerName;
        private readonly HttpClient _client;
        /// <summary>
        /// Buffer size in bytes (4 KB) given to StreamContent when the upload stream is copied into
        /// the multipart request.
        /// </summary>
        private const int UploadBufferSize = 4 * 1024;

        /// <summary>
        /// A null config, or an empty host or container name, throws ArgumentNullException; every
        /// other setting is optional.
        /// </summary>
        public BarrelClient(IBarrelClientConfiguration config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            if (string.IsNullOrEmpty(config.Host))
                throw new ArgumentNullException(nameof(config.Host));

            if (string.IsNullOrEmpty(config.ContainerName))
                throw new ArgumentNullException(nameof(config.ContainerName));

            _host = config.Host.TrimEnd('/');
            // Only the container name is URL-encoded; file and folder paths go into URLs as given.
            _urlEncodedContainerName = WebUtility.UrlEncode(config.ContainerName);

            _client = new HttpClient();
            _client.DefaultRequestHeaders.Add("X-Singular-Service", "barrel");
            // The zone and API key headers are added only when set, so an empty value sends no
            // header at all.
            if (!string.IsNullOrEmpty(config.SdEnvironmentName))
                _client.DefaultRequestHeaders.Add("X-Singular-Zone", config.SdEnvironmentName);
            if (!string.IsNullOrEmpty(config.ApiKey))
                _client.DefaultRequestHeaders.Add("x-api-key", config.ApiKey);
            // Applies to each request sent by this client, uploads included.
            _client.Timeout = config.RequestTimeout;
        }

        /// <summary>
        /// Example: folder "docs" with default paging requests
        /// {host}/api/folder/{container}/docs?numPage=1&amp;pageSize=1000; an empty folder path
        /// lists the container root "/".
        /// </summary>
        public async Task<BarrelStorageItem[]> GetFilesAsync(string folderPath, int numPage = 1, int pageSize = 1000)
        {
            var path = NormalizeFilePath(folderPath, isFolder: true);
            var requestUri = $"{_host}/api/folder/{_urlEncodedContainerName}{path}?numPage={numPage}&pageSize={pageSize}";

            using (var response = await _client.GetAsync(requestUri).ConfigureAwait(false))
            {
                var body = await ReadBody<BarrelFileList>(response, folderPath).ConfigureAwait(false);

                // A JSON body of null, or a list without items, yields an empty array and never
                // null.
                return body?.StorageItems ?? Array.Empty<BarrelStorageItem>();
            }
        }

        public async Task<BarrelStorageItem> GetFileAsync(string filePath)
        {
            var path = NormalizeFilePath(filePath);
            var requestUri = $"{_host}/api/file/{_urlEncodedContainerName}{path}";

            using (var response = await _client.GetAsync(requestUri).ConfigureAwait(false))
            {
                // A 404 counts as an absent file only when its body parses as a service error with
                // a request id; any other 404 body falls through to ReadBody, which throws.
                if (response.StatusCode == HttpStatusCode.NotFound && await IsClientError(response).ConfigureAwait(false))
                    return null;

                var body = await ReadBody<BarrelStorageItem>(response, filePath).ConfigureAwait(false);

                return body;
            }
        }

        /// <summary>
        /// Builds a multipart POST to the blob route, with the metadata fields first and the file
        /// part last; the optional overwrite flag goes in the query string.
        /// </summary>
        public async Task<BarrelUploadResult> UploadFileAsync(Stream stream, string filePath, string fileName, IDictionary<string, string> metadata, bool overwrite)
        {
            var path = NormalizeFilePath(filePath);
            var requestUri = $"{_host}/api/blob/{_urlEncodedContainerName}{path}";
            if (overwrite)
                requestUri += "?overwrite=true";
            using (var content = new MultipartFormDataContent())
            {
                AddContent(content, stream, fileName, metadata);

                using (var request = new HttpRequestMessage(HttpMethod.Post, requestUri))
                {
                    request.Content = content;

                    // For a seekable stream of length zero, chunked transfer encoding is requested
                    // for the upload.
                    if (stream.CanSeek && stream.Length == 0)
                        request.Headers.TransferEncodingChunked = true;

                    var response = await _client.SendAsync(request).ConfigureAwait(false);

                    // Errors name the target as filePath and fileName joined by a slash, e.g.
                    // "docs" and "a.png" give "docs/a.png".
                    var body = await ReadBody<BarrelUploadResult>(response, filePath + "/" + fileName).ConfigureAwait(false);

                    return body;
                }
            }
        }

        /// <summary>
        /// Copies within the same container: the POST goes to the destination path, and the JSON
        /// body carries the normalized source path and the overwrite flag.
        /// </summary>
        public async Task<BarrelStoredItem> CopyFileAsync(string source, string destination, bool overwrite)
        {
            var sourcePath = NormalizeFilePath(source);
            var destinationPath = NormalizeFilePath(destination);
            var requestUri = $"{_host}/api/file/{_urlEncodedContainerName}{destinationPath}";
            var body = new FileCopyCommand { Source = sourcePath, Overwrite = overwrite };
            var serializeObject = JsonConvert.SerializeObject(body, JsonSettingsFactory.Default);
            var content = new StringContent(serializeObject)
            {
                Headers = {ContentType = new MediaTypeHeaderValue("application/json")}
            };

            var response = await _client.PostAsync(new Uri(requestUri), content).ConfigureAwait(false);
            // Failures are reported against the source path as the caller gave it.
            return await ReadBody<BarrelStoredItem>(response, source).ConfigureAwait(false);
        }

        /// <summary>
        /// Both public overloads share the private DownloadFileAsync and differ only in how the
        /// request is built and how the result range is filled.
        /// </summary>
        public Task<BarrelDownloadResult> DownloadFileAsync(string filePath)
        {
            return DownloadFileAsync(
                filePath,
                () => CreateDownloadRequest(filePath), CreateResult);
        }

        public Task<BarrelDownloadResult> DownloadFileAsync(string filePath, RangeValue rangeValue)
        {
            return DownloadFileAsync(
                filePath,
                () => CreateDownloadRequest(filePath, rangeValue),
                CreateRangeResult);
        }

        /// <summary>
        /// Sends the metadata dictionary as a JSON object in a PATCH to the metadata route; success
        /// is checked, but no body is read.
        /// </summary>
        public async Task PatchFileMetadataAsync(string filePath, IDictionary<string, string> metadata)
        {
            var path = NormalizeFilePath(filePath);
            var requestUri = $"{_host}/api/file/metadata/{_urlEncodedContainerName}{path}";

            var serializeObject = JsonConvert.SerializeObject(metadata, JsonSettingsFactory.Default);
            var content = new StringContent(serializeObject)
            {
                Headers = {ContentType = new MediaTypeHeaderValue("application/json")}
            };
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri(requestUri),
                Method = new HttpMethod("PATCH"),
                Content = content
            };

            var response = await _client.SendAsync(request).ConfigureAwait(false);
            await EnsureSuccess(response, filePath).ConfigureAwait(false);
        }

        /// <summary>
        /// When permanently is true the query adds permanently=true; otherwise a plain DELETE is
        /// sent.
        /// </summary>
        public async Task DeleteFileAsync(string filePath, bool permanently = false)
        {
            var path = NormalizeFilePath(filePath);
            var requestUri = $"{_host}/api/file/{_urlEncodedContainerName}{path}";

            if (permanently)
                requestUri += "?permanently=true";

            var response = await _client.DeleteAsync(requestUri).ConfigureAwait(false);
            await EnsureSuccess(response, filePath).ConfigureAwait(false);
        }

        /// <summary>
        /// Entries with a null value are skipped; each remaining entry becomes a form field named
        /// by its key and is added before the file part named "file".
        /// </summary>
        private static void AddContent(MultipartFormDataContent content, Stream stream, string fileName, IDictionary<string, string> metadata)
        {
            if (metadata != null)
                foreach (var item in metadata.Where(x => x.Value != null))
                    content.Add(new StringContent(item.Value), item.Key);

            content.Add(new StreamContent(stream, UploadBufferSize), "file", fileName);
        }

        /// <summary>
        /// Only headers are read before returning, so the body is streamed to the caller and not
        /// buffered.
        /// </summary>
        private async Task<BarrelDownloadResult> DownloadFileAsync(string filePath, Func<HttpRequestMessage> createRequest,
            Func<HttpResponseMessage, Stream, BarrelDownloadResult> createResult)
        {
            var request = createRequest();
            var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
            // Same 404 rule as GetFileAsync: only a service-shaped error body makes the result
            // null.
            if (response.StatusCode == HttpStatusCode.NotFound && await IsClientError(response).ConfigureAwait(false))
                return null;

            await EnsureSuccess(response, filePath).ConfigureAwait(false);
            // The response is not disposed here, since its body is still read through the stream
            // that is wrapped with it in the result.
            var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

            return createResult(response, stream);
        }

        /// <summary>
        /// Whole-file result: the range holds only the Content-Length, and From and To stay null.
        /// </summary>
        private static BarrelDownloadResult CreateResult(HttpResponseMessage response, Stream stream)
        {
            var contentType = response.Content.Headers.ContentType.MediaType;
            var contentLength = response.Content.Headers.ContentLength;
            var integrationStream = new BarrelDownloadStream(stream, response);

            return new BarrelDownloadResult(contentType, integrationStream, new ContentRange(contentLength));
        }

        /// <summary>
        /// A ranged request may be answered without a Content-Range header; in that case the result
        /// falls back to the whole-file shape with Content-Length.
        /// </summary>
        private static BarrelDownloadResult CreateRangeResult(HttpResponseMessage response, Stream stream)
        {
            var contentType = response.Content.Headers.ContentType.MediaType;
            var rangeHeaderValue = response.Content.Headers.ContentRange;
            var integrationStream = new BarrelDownloadStream(stream, response);

            if (rangeHeaderValue == null)
            {
                var contentLength = response.Content.Headers.ContentLength;
                return new BarrelDownloadResult(contentType, integrationStream, new ContentRange(contentLength));
            }

            return new BarrelDownloadResult(contentType, integrationStream, new ContentRange(rangeHeaderValue.From, rangeHeaderValue.To, rangeHeaderValue.Length));
        }

        /// <summary>
        /// With a range, the Range header carries From and To; a null From with To = 500 asks for
        /// the last 500 bytes under HTTP range rules.
        /// </summary>
        private HttpRequestMessage CreateDownloadRequest(string filePath, RangeValue rangeValue = null)
        {
            var path = NormalizeFilePath(filePath);
            var requestUri = $"{_host}/api/blob/{_urlEncodedContainerName}{path}";
            var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
            if (rangeValue != null)
                request.Headers.Range = new RangeHeaderValue(rangeValue.From, rangeValue.To);
            return request;
        }

        /// <summary>
        /// The status is checked before the content, so a failed response throws from EnsureSuccess
        /// and is never deserialized.
        /// </summary>
        private async Task<T> ReadBody<T>(HttpResponseMessage response, string path)
        {
            await EnsureSuccess(response, path).ConfigureAwait(false);
            if (response.Content == null)
                throw new BarrelClientException("Response content is null", path);

            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            return JsonConvert.DeserializeObject<T>(text);
        }

        /// <summary>
        /// On failure the body is read as text. If it is a service error, the exception carries it;
        /// otherwise the message is the status name plus the body, e.g. "BadGateway: upstream
        /// down".
        /// </summary>
        private async Task EnsureSuccess(HttpResponseMessage response, string filePath)
        {
            if (response.IsSuccessStatusCode)
                return;

            var errorMessage = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            var error = GetClientError(errorMessage);
            if (error != null)
                throw new BarrelClientException(error, filePath, response.StatusCode);

            throw new BarrelClientException(response.StatusCode + ": " + errorMessage, filePath, response.StatusCode);
        }

        /// <summary>
        /// False when there is no content or the body is not a service error; used to tell a
        /// service 404 apart from any other 404.
        /// </summary>
        private async Task<bool> IsClientError(HttpResponseMessage response)
        {
            return response.Content != null && GetClientError(await response.Content.ReadAsStringAsync().ConfigureAwait(false)) != null;
        }

        /// <summary>
        /// Any parse exception, a null result or an empty RequestId gives null, so plain text or
        /// HTML bodies are never treated as service errors.
        /// </summary>
        private static BarrelError GetClientError(string errorMessage)
        {
            try
            {
                var barrelError = JsonConvert.DeserializeObject<BarrelError>(errorMessage);
                return string.IsNullOrEmpty(barrelError?.RequestId) ? null : barrelError;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Examples: "a/b.txt" becomes "/a/b.txt", "/a" is kept, an empty folder path becomes "/",
        /// and an empty file path throws ArgumentNullException.
        /// </summary>
        private string NormalizeFilePath(string path, bool isFolder = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                if (isFolder)
                    return "/";
                throw new ArgumentNullException(nameof(path));
            }

            if (!path.StartsWith("/"))
                path = "/" + path;

            return path;
        }

        /// <summary>
        /// Releases the shared HttpClient; this instance cannot send requests afterwards.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
