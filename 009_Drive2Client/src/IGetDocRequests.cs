/*
 * Internal contracts shared by document get requests: one exposes a path, one a URL, and three
 * carry the settable options for metadata, content and content-stream lookups. Each of the three
 * option sets has a Drive1 compatibility flag, and content lookups also carry a range.
 */
using System.Collections.Generic;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    internal interface IGetByPathRequest
    {
        DocumentPath Path { get; }
    }

    internal interface IGetByUrlRequest
    {
        System.Uri Url { get; }
    }

    internal interface IGetDocumentRequestParameters
    {
        IReadOnlyList<string> Projections { get; set; }
        bool EnableDrive1Compatibility { get; set; }
    }

    internal interface IGetDocumentContentRequestParameters
    {
        ContentRange Range { get; set; }
        bool EnableDrive1Compatibility { get; set; }
    }

    internal interface IGetDocumentContentStreamRequestParameters
    {
        bool EnableDrive1Compatibility { get; set; }
    }
}
