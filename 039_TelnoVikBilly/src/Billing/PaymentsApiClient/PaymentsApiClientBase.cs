/*
 * Sends HTTP requests for payments clients through a request builder factory and turns each reply
 * into a PaymentsApiResult. Every call follows the same order: create a builder for the verb with
 * the serializer's Accept value, set a fixed timeout, add optional headers, serialize an optional
 * body, log the request, send, log the response, then parse it. One serializer supplies the Accept
 * and Content-Type values, encodes request bodies and decodes replies, so it fixes the wire format
 * in both directions. Calls with a typed result deserialize the reply body. The other calls report
 * only the status.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    public abstract class PaymentsApiClientBase
    {
        /// <summary>
        /// Passed unchanged to SetTimeout on each request, whatever the verb.
        /// </summary>
        private const int requestTimeoutMills = 15000;

        /// <summary>
        /// Optional mapper from a failed status and its error text to an exception. Only the typed
        /// parse path uses it, and its result is what EnsuredValue later throws.
        /// </summary>
        private readonly Func<HttpStatusCode, string, Exception> exceptionFunc;
        /// <summary>
        /// May be null. Then LogRequest and LogResponse return at once and nothing is logged.
        /// </summary>
        private readonly ILog log;
        private readonly IApiRequestBuilderFactory networkCommandFactory;
        private readonly ISerializer2 serializer;

        /// <summary>
        /// log and exceptionFunc are optional. networkCommandFactory and serializer are stored
        /// without checks, so a null one fails only when a request is built.
        /// </summary>
        protected PaymentsApiClientBase(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer, ILog log = null,
                                        Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            this.networkCommandFactory = networkCommandFactory;
            this.serializer = serializer;
            this.exceptionFunc = exceptionFunc;
            this.log = log;
        }

        /// <summary>
        /// GET sends no body and takes no extra headers. The caller must build the whole URL,
        /// including any query string.
        /// </summary>
        protected async Task<PaymentsApiResult<TResult>> SendGetRequestAsync<TResult>(string requestUrl)
        {
            var networkCommand = networkCommandFactory
                                .CreateGet(requestUrl, serializer.Accept)
                                .SetTimeout(requestTimeoutMills);

            LogRequest(requestUrl, null);
            // ConfigureAwait(false) resumes without the captured synchronization context. The
            // logging and parsing that follow do not depend on it.
            var networkResponse = await networkCommand
                                       .Build()
                                       .SendAsync()
                                       .ConfigureAwait(false);
            LogResponse(networkResponse);
            return this.ParseResponse<TResult>(networkResponse);
        }

        /// <summary>
        /// Typed POST: TResult is the type the reply body is deserialized into, and TRequestBody is
        /// the type serialized into the request. A null body sends neither a body nor the
        /// serializer's Content-Type.
        /// </summary>
        protected async Task<PaymentsApiResult<TResult>> SendPostRequestAsync<TResult, TRequestBody>(string requestUrl,
                                                                                                      TRequestBody body = null,
                                                                                                      Dictionary<string, string> headers = null)
            where TRequestBody : class
        {
            var networkCommand = networkCommandFactory
                                .CreatePost(requestUrl, serializer.Accept)
                                .SetTimeout(requestTimeoutMills);
            // A null dictionary adds no headers. Headers are added before any body is set.
            if(headers != null)
                foreach(var header in headers)
                    networkCommand.AddHeader(header.Key, header.Value);

            byte[] requestBodyBytes = null;
            // The same serialized bytes are sent and logged, so the log shows the exact payload.
            if(body != null)
            {
                requestBodyBytes = serializer.Serialize(body);
                networkCommand = networkCommand.SetBody(requestBodyBytes, serializer.ContentType);
            }

            LogRequest(requestUrl, requestBodyBytes);
            var networkResponse = await networkCommand
                                       .Build()
                                       .SendAsync()
                                       .ConfigureAwait(false);
            LogResponse(networkResponse);
            return this.ParseResponse<TResult>(networkResponse);
        }

        /// <summary>
        /// Untyped POST: the reply body is never deserialized, and only the reply's status becomes
        /// the PaymentsApiResult.
        /// </summary>
        protected async Task<PaymentsApiResult> SendPostRequestAsync<TRequestBody>(string requestUrl, TRequestBody body = null,
                                                                                   Dictionary<string, string> headers = null)
            where TRequestBody : class
        {
            var networkCommand = networkCommandFactory
                                .CreatePost(requestUrl, serializer.Accept)
                                .SetTimeout(requestTimeoutMills);
            if(headers != null)
                foreach(var header in headers)
                    networkCommand.AddHeader(header.Key, header.Value);

            byte[] requestBodyBytes = null;
            if(body != null)
            {
                requestBodyBytes = serializer.Serialize(body);
                networkCommand = networkCommand.SetBody(requestBodyBytes, serializer.ContentType);
            }

            LogRequest(requestUrl, requestBodyBytes);
            var networkResponse = await networkCommand
                                       .Build()
                                       .SendAsync()
                                       .ConfigureAwait(false);
            LogResponse(networkResponse);

            return ParseResponse(networkResponse);
        }

        /// <summary>
        /// PUT with the same header and body handling as the untyped POST. Only the reply status is
        /// kept.
        /// </summary>
        protected async Task<PaymentsApiResult> SendPutRequestAsync<TRequestBody>(string requestUrl, TRequestBody body = null,
                                                                                  Dictionary<string, string> headers = null)
            where TRequestBody : class
        {
            var networkCommand = networkCommandFactory
                                .CreatePut(requestUrl, serializer.Accept)
                                .SetTimeout(requestTimeoutMills);
            if(headers != null)
                foreach(var header in headers)
                    networkCommand.AddHeader(header.Key, header.Value);

            byte[] requestBodyBytes = null;
            if(body != null)
            {
                requestBodyBytes = serializer.Serialize(body);
                networkCommand = networkCommand.SetBody(requestBodyBytes, serializer.ContentType);
            }

            LogRequest(requestUrl, requestBodyBytes);
            var networkResponse = await networkCommand
                                       .Build()
                                       .SendAsync()
                                       .ConfigureAwait(false);
            LogResponse(networkResponse);

            return ParseResponse(networkResponse);
        }

        /// <summary>
        /// DELETE sends optional headers but never a body, and it reports only the status.
        /// </summary>
        protected async Task<PaymentsApiResult> SendDeleteRequestAsync(string requestUrl, Dictionary<string, string> headers = null)
        {
            var networkCommand = networkCommandFactory
                                .CreateDelete(requestUrl, serializer.Accept)
                                .SetTimeout(requestTimeoutMills);
            if(headers != null)
                foreach(var header in headers)
                    networkCommand.AddHeader(header.Key, header.Value);

            LogRequest(requestUrl, null);
            var networkResponse = await networkCommand
                                       .Build()
                                       .SendAsync()
                                       .ConfigureAwait(false);
            LogResponse(networkResponse);

            return ParseResponse(networkResponse);
        }

        /// <summary>
        /// Any status the network layer treats as non-success becomes a Failure. The Failure
        /// carries that status, its error message and, when exceptionFunc is set, the mapped
        /// exception. On success the raw bytes are deserialized into T. A 201 reply is recorded as
        /// OK here, because Ok always sets 200.
        /// </summary>
        private PaymentsApiResult<T> ParseResponse<T>(ApiResponse<byte[]> response)
        {
            if(!response.Success)
                return PaymentsApiResult<T>.Failure(response.HttpStatusCode, response.ErrorMessage, exceptionFunc?.Invoke(response.HttpStatusCode, response.ErrorMessage));

            var result = serializer.Deserialize<T>(response.Value);
            return PaymentsApiResult<T>.Ok(result);
        }

        /// <summary>
        /// Unlike the typed parse, this maps no exception. EnsureSuccessful on the result therefore
        /// throws a plain Exception carrying the error text.
        /// </summary>
        private PaymentsApiResult ParseResponse(ApiResponse<byte[]> response)
        {
            if(!response.Success)
                return PaymentsApiResult.Failure(response.HttpStatusCode, response.ErrorMessage);

            return PaymentsApiResult.Ok();
        }

        /// <summary>
        /// Writes the URL and, when a body is present, the body decoded as UTF-8, as two separate
        /// Info entries.
        /// </summary>
        private void LogRequest(string requestUrl, byte[] requestBody = null)
        {
            if(log == null)
                return;
            log.Info(requestUrl);
            if(requestBody != null)
                log.Info(Encoding.UTF8.GetString(requestBody));
        }

        /// <summary>
        /// Logs the status as its enum name, such as NotFound. Then, whenever the body is not null,
        /// it logs the body as UTF-8 text, for successes and failures alike.
        /// </summary>
        private void LogResponse(ApiResponse<byte[]> networkResponse)
        {
            if(log == null)
                return;
            log.Info($"{networkResponse.HttpStatusCode}");
            if(networkResponse.Value != null)
                log.Info(Encoding.UTF8.GetString(networkResponse.Value));
        }
    }
}
