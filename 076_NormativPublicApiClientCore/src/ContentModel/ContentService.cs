/*
 * Wraps the content endpoints of the public API as typed calls. Each public method builds a
 * relative request URI with RequestBuilderFactory, sends a GET through the injected httpClient and
 * returns its Result, which holds either the deserialized body or an HttpResultError. Only
 * GetAttachment passes a parser, ParseStreamContent, which turns the raw response into a
 * StreamContent using the Content-Length, Content-Type and Content-Disposition headers. The other
 * calls use the SendRequestAsync overload that takes no parser. The service keeps no state besides
 * the client and passes timeout and cancellationToken through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.ContentModel.Documents;
using Normativ.PublicApi.Client.Core.CoreClient;
using Newtonsoft.Json;
using Vostok.Clusterclient.Core.Model;
using Normativ.PublicApi.Client.Core.Helpers;

namespace Normativ.PublicApi.Client.Core.ContentModel
{
    public class ContentService : IContentService
    {
        private readonly INormativApiHttpClient httpClient;

        public ContentService(INormativApiHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public Task<Result<ContentDocument, HttpResultError>> GetDocument(DocIdPair docIdPair,
                                                                          TimeSpan? timeout = null,
                                                                          CancellationToken cancellationToken = default)
        {
            // The path is the documents root, then the module id, then the document id; for
            // example DocIdPair(1, 5) appends 1 and then 5. A null docIdPair throws
            // NullReferenceException before any request is sent.
            var requestUri = RequestBuilderFactory.CreateForDocuments()
                                                  .AppendToPath(docIdPair.ModuleId)
                                                  .AppendToPath(docIdPair.DocumentId)
                                                  .Build();

            return httpClient.SendRequestAsync<ContentDocument>(Request.Get(requestUri), timeout, cancellationToken);
        }

        public Task<Result<StreamContent, HttpResultError>> GetAttachment(
            int moduleId,
            string attachmentName,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            // Attachments sit under the content root, not the documents root. The segments are
            // "attachments", the module id and the attachment name as given.
            var requestUri = RequestBuilderFactory.CreateForContent()
                                                  .AppendToPath(path: "attachments")
                                                  .AppendToPath(moduleId)
                                                  .AppendToPath(attachmentName)
                                                  .Build();

            // ParseStreamContent replaces deserialization, so the body comes back as a stream
            // together with header data.
            return httpClient.SendRequestAsync<StreamContent>(Request.Get(requestUri), ParseStreamContent, timeout, cancellationToken);
        }

        public Task<Result<ContentDocumentMeta, HttpResultError>> GetDocumentMeta(DocIdPair docIdPair,
                                                                                  DocumentAdditionalMeta additionalMeta = DocumentAdditionalMeta.No,
                                                                                  TimeSpan? timeout = null,
                                                                                  CancellationToken cancellationToken = default)
        {
            // This is the GetDocument path with a trailing "meta" segment. The additionalMeta flag
            // is cast to int, so the query carries the enum's numeric value, not its member name.
            var requestUri = RequestBuilderFactory.CreateForDocuments()
                                                  .AppendToPath(docIdPair.ModuleId)
                                                  .AppendToPath(docIdPair.DocumentId)
                                                  .AppendToPath(path: "meta")
                                                  .AppendToQuery(parameterKey: "additionalMeta", ((int) additionalMeta))
                                                  .Build();

            return httpClient.SendRequestAsync<ContentDocumentMeta>(Request.Get(requestUri), timeout, cancellationToken);
        }

        public Task<Result<IEnumerable<ContentDocumentMeta>, HttpResultError>> GetDocumentMeta(
            string[] numbers,
            DocumentAdditionalMeta additionalMeta = DocumentAdditionalMeta.No,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            // Batch lookup by document numbers; the builder does not add the numbers themselves,
            // they are appended below.
            var requestUri = RequestBuilderFactory.CreateForDocuments()
                                                  .AppendToPath(path: "meta")
                                                  .By("numbers")
                                                  .AppendToQuery(parameterKey: "additionalMeta", ((int) additionalMeta))
                                                  .Build();

            // With null or empty numbers, no numbers parameter is sent and the request carries
            // only additionalMeta.
            if (numbers != null && numbers.Length > 0)
            {
                // The "&" separator relies on the query that additionalMeta already opened. The
                // value is NormativRequestCollection's string form appended by hand, so the
                // builder does no escaping on it.
                requestUri = new Uri($"{requestUri}&numbers={new NormativRequestCollection(numbers)}", UriKind.RelativeOrAbsolute);
            }

            return httpClient.SendRequestAsync<IEnumerable<ContentDocumentMeta>>(Request.Get(requestUri), timeout, cancellationToken);
        }

        public Task<Result<IEnumerable<ContentDocumentMeta>, HttpResultError>> GetDocumentMeta(DocumentMetaRequestForm documentMetaRequestForm,
                                                                                               DocumentAdditionalMeta additionalMeta =
                                                                                                   DocumentAdditionalMeta.No,
                                                                                               TimeSpan? timeout = null,
                                                                                               CancellationToken cancellationToken = default)
        {
            var requestUri = RequestBuilderFactory.CreateForDocuments()
                                                  .AppendToPath(path: "meta")
                                                  .AppendToQuery(parameterKey: "additionalMeta", ((int) additionalMeta))
                                                  .AppendToQuery(parameterKey: "documentMetaRequestForm",
                                                                 JsonConvert.SerializeObject(documentMetaRequestForm))
                                                  .Build();

            return httpClient.SendRequestAsync<IEnumerable<ContentDocumentMeta>>(Request.Get(requestUri), timeout, cancellationToken);
        }

        public Task<Result<FormMeta, HttpResultError>> GetFormMeta(
            int formId,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            // Form metadata path under the content root: "forms", the form id, then "meta".
            var requestUri = RequestBuilderFactory.CreateForContent()
                                                  .AppendToPath(path: "forms")
                                                  .AppendToPath(formId)
                                                  .AppendToPath(path: "meta")
                                                  .Build();

            return httpClient.SendRequestAsync<FormMeta>(Request.Get(requestUri), timeout, cancellationToken);
        }

        public Task<Result<Structure.ContentStructure, HttpResultError>> GetStructure(TimeSpan? timeout = null,
                                                                                      CancellationToken cancellationToken = default)
        {
            // Takes no arguments; the whole URI comes from the dedicated factory method.
            var requestUri = RequestBuilderFactory.CreateForContentStructure()
                                                  .Build();

            return httpClient.SendRequestAsync<Structure.ContentStructure>(Request.Get(requestUri), timeout, cancellationToken);
        }

        /// <summary>
        /// Parse callback for GetAttachment. It does no asynchronous work, so its result is wrapped
        /// in Task.FromResult to fit the expected signature. It reads no body; it only wraps the
        /// stream or the buffered content together with header values.
        /// </summary>
        private static Task<StreamContent> ParseStreamContent(Response response, CancellationToken cancellationToken)
        {
            var contentDisposition = GetDisposition(response);

            // ContentLength is 0 when Content-Length is missing or is not a valid int, including
            // values above int.MaxValue. IsAttachment is true only when a disposition exists and
            // is not inline: "attachment; filename=a.pdf" gives FileName a.pdf and IsAttachment
            // true, while no header gives null and false.
            return Task.FromResult(new StreamContent
            {
                Content = response.HasStream ? response.Stream : response.Content.ToMemoryStream(),
                ContentLength = int.TryParse(response.Headers.ContentLength, out var length) ? length : 0,
                ContentType = response.Headers.ContentType,
                FileName = contentDisposition?.FileName,
                IsAttachment = contentDisposition?.Inline == false
            });
        }

        /// <summary>
        /// Returns null for a missing or empty Content-Disposition header. A non-empty header that
        /// the System.Net.Mime ContentDisposition constructor cannot parse throws FormatException.
        /// </summary>
        private static ContentDisposition GetDisposition(Response response)
        {
            var disposition = response.Headers["Content-Disposition"];

            return string.IsNullOrEmpty(disposition) ? null : new ContentDisposition(disposition);
        }
    }
}
