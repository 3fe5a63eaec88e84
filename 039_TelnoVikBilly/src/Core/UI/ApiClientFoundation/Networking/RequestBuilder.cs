/*
 * Collects the parts of one HTTP request through chained setter calls and hands them all to
 * ClusterRequestCommand in Build. Defaults are a timeout of 10 * 1000 = 10000 ms, the Forking3
 * request strategy, and no body or content type. The method, path, auth token, accept type,
 * cluster client, version, log and user-info provider are fixed by ApiClient at construction.
 * Query parameters keep their insertion order, and one name can repeat only when it comes from a
 * single array call. Adding a parameter name or header key a second time throws. SetFileAsync
 * builds a single-file multipart body and stores it through SetBody.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    class RequestBuilder : IApiRequestBuilder
    {
        private byte[] body;
        private string contentType;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private readonly string accept;
        private readonly Guid authToken;
        private readonly IClusterClient clusterClient;
        private readonly string clientVersion;
        private readonly HttpMethod httpMethod;
        private readonly ILog log;
        private readonly bool enableDebugLog;
        private readonly string path;
        /// <summary>
        /// A list rather than a dictionary, so one key can carry several values in order.
        /// </summary>
        private readonly List<(string, string)> queryParams = new List<(string key, string value)>();
        /// <summary>
        /// Tracks names across calls so that a second AddQueryParameter with the same key throws,
        /// even though queryParams may already hold that key several times.
        /// </summary>
        private readonly HashSet<string> usedQueryParamsNames = new HashSet<string>();
        private int timeoutMills;
        private IRequestStrategy requestStrategy;
        private readonly IUserInfoProvider userInfoProvider;

        public RequestBuilder(HttpMethod httpMethod, string path, Guid authToken, string accept,
                              IClusterClient clusterClient, string clientVersion, ILog log, bool enableDebugLog, IUserInfoProvider userInfoProvider)
        {
            this.httpMethod = httpMethod;
            this.path = path;
            this.authToken = authToken;
            this.accept = accept;
            this.clusterClient = clusterClient;
            this.clientVersion = clientVersion;
            this.log = log;
            this.enableDebugLog = enableDebugLog;
            this.userInfoProvider = userInfoProvider;
            body = null;
            timeoutMills = 10 * 1000;
            requestStrategy = Strategy.Forking3;
        }

        public IApiRequestBuilder AddQueryParameter<T>(string key, T value)
        {
            // The duplicate check runs before the empty-key check. A null or empty key is skipped
            // without error and is never recorded.
            if (usedQueryParamsNames.Contains(key))
                throw new ArgumentException($"Key {key} is already added to parameters");
            if (!string.IsNullOrEmpty(key))
            {
                // The value is stored as its ToString() text, so it must be non-null;
                // TryAddNullableQueryParameter filters nulls out before calling this.
                queryParams.Add((key, value.ToString()));
                usedQueryParamsNames.Add(key);
            }

            return this;
        }

        public IApiRequestBuilder AddQueryParameter<T>(string key, T[] values)
        {
            if (usedQueryParamsNames.Contains(key))
                throw new ArgumentException($"Key {key} is already added to parameters");
            if (!string.IsNullOrEmpty(key))
            {
                // Each element becomes its own pair under the same key. For example, key "id" with
                // values 1 and 2 adds ("id","1") and ("id","2"). An empty array adds no pairs but
                // still reserves the name.
                foreach (var value in values)
                    queryParams.Add((key, value.ToString()));
                usedQueryParamsNames.Add(key);
            }

            return this;
        }

        public IApiRequestBuilder AddHeader(string key, string value)
        {
            if (headers.ContainsKey(key))
                throw new ArgumentException($"Key {key} is already added to parameters");
            if (!string.IsNullOrEmpty(key))
                headers.Add(key, value);
            return this;
        }

        public IApiRequestBuilder SetTimeout(int timeoutInMills)
        {
            // No range check is made; the value goes to Build unchanged.
            timeoutMills = timeoutInMills;
            return this;
        }

        public IApiRequestBuilder SetBody(byte[] bytes, string contentTypeString)
        {
            // Each call replaces both the body and the content type, so the last of SetBody or
            // SetFileAsync wins.
            contentType = contentTypeString;
            body = bytes;
            return this;
        }

        public IApiRequestBuilder SetRequestStrategy(IRequestStrategy strategy)
        {
            requestStrategy = strategy;
            return this;
        }

        public async Task<IApiRequestBuilder> SetFileAsync(string fileName, byte[] fileBody, string fileContentType)
        {
            using (var multipartFormContent = new MultipartFormDataContent())
            using (var fileContent = new ByteArrayContent(fileBody))
            {
                // The file part carries fileContentType, while the request's own content type
                // becomes multipart/form-data with the boundary generated by
                // MultipartFormDataContent.
                fileContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(fileContentType);
                multipartFormContent.Add(fileContent, "file", fileName);
                // The whole multipart content is read into bytes before the using blocks end, so
                // the body stays available after the content objects are disposed.
                var multipartBody = await multipartFormContent.ReadAsByteArrayAsync().ConfigureAwait(false);
                SetBody(multipartBody, multipartFormContent.Headers.ContentType.ToString());
                return this;
            }
        }

        public IBuiltApiRequest Build()
        {
            // Build can follow any subset of setters; nothing here requires a body, query
            // parameters or headers.
            return new ClusterRequestCommand(httpMethod,
                                             path,
                                             authToken,
                                             accept,
                                             contentType,
                                             queryParams,
                                             body,
                                             timeoutMills,
                                             requestStrategy,
                                             headers,
                                             clusterClient,
                                             clientVersion,
                                             log,
                                             enableDebugLog,
                                             userInfoProvider);
        }
    }
}
