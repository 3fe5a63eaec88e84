/*
 * Builds a download Uri for a document path, with an optional Download argument that falls back to
 * its default value.
 */
using System;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public interface IExternalUrlGenerator
    {
        Uri GenerateDownloadUrl(DocumentPath path, Download download = default);
    }
}
