/*
 * Contract for the content part of the API: a document by DocIdPair, an attachment as a stream by
 * module id and name, document metadata, form metadata and the content structure. Document
 * metadata can be asked for three ways: for one DocIdPair, for an array of numbers, or through a
 * DocumentMetaRequestForm. Each of the three takes a DocumentAdditionalMeta value for extra data,
 * defaulting to No. Every call yields a Result that holds either the value or an HttpResultError.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Normativ.PublicApi.Client.Core.ContentModel.Documents;
using Normativ.PublicApi.Client.Core.ContentModel.Structure;
using Normativ.PublicApi.Client.Core.CoreClient;

namespace Normativ.PublicApi.Client.Core.ContentModel;

public interface IContentService
{
    Task<Result<ContentDocument, HttpResultError>> GetDocument(DocIdPair docIdPair, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<StreamContent, HttpResultError>> GetAttachment(int moduleId, string attachmentName
        , TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<ContentDocumentMeta, HttpResultError>> GetDocumentMeta(DocIdPair docIdPair
        , DocumentAdditionalMeta additionalMeta = DocumentAdditionalMeta.No, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<IEnumerable<ContentDocumentMeta>, HttpResultError>> GetDocumentMeta(string[] numbers
        , DocumentAdditionalMeta additionalMeta = DocumentAdditionalMeta.No, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<IEnumerable<ContentDocumentMeta>, HttpResultError>> GetDocumentMeta(
        DocumentMetaRequestForm documentMetaRequestForm
        , DocumentAdditionalMeta additionalMeta = DocumentAdditionalMeta.No
        , TimeSpan? timeout = default, CancellationToken cancellationToken = default);

    Task<Result<FormMeta, HttpResultError>> GetFormMeta(int formId, TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);

    Task<Result<ContentStructure, HttpResultError>> GetStructure(TimeSpan? timeout = default
        , CancellationToken cancellationToken = default);
}


/// <summary>
/// Flags enum in which No is 0 and Forms is 1. All is also 1, so All and Forms are the same value
/// and All requests nothing beyond Forms.
/// </summary>
[Flags]
public enum DocumentAdditionalMeta
{
    No = 0,
    Forms = 1 << 0,

    All = 1 << 0
}
