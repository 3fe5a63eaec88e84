namespace Drive2.Client
{
    /// <summary>
    /// Each read request: where the document is (path or URL) plus the parameters of that kind of read.
    /// </summary>
    internal interface IGetDocumentByUrlRequest : IGetByUrlRequest, IGetDocumentRequestParameters
    {
    }

    internal interface IGetDocumentContentRequest : IGetByPathRequest, IGetDocumentContentRequestParameters
    {
    }

    internal interface IGetDocumentContentByUrlRequest : IGetByUrlRequest, IGetDocumentContentRequestParameters
    {
    }

    internal interface IGetDocumentContentStreamRequest : IGetByPathRequest, IGetDocumentContentStreamRequestParameters
    {
    }

    internal interface IGetDocumentContentStreamByUrlRequest : IGetByUrlRequest, IGetDocumentContentStreamRequestParameters
    {
    }
}
