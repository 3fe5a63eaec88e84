/*
 * Builds external download URLs by joining the configured base, the documents segment and the
 * document path with slashes, then setting the download query. The base is read from the provider
 * each time a URL is generated, so configuration changes apply to later calls.
 */
using System;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    internal class ExternalUrlGenerator : IExternalUrlGenerator
    {
        private const string DocumentsController = "documents";


        private readonly IExternalUrlBaseProvider uriBaseProvider;

        internal ExternalUrlGenerator(IExternalUrlBaseProvider uriBaseProvider)
        {
            this.uriBaseProvider = uriBaseProvider;
        }
        
        private string GetFullUriWithoutQueryParameters(DocumentPath path) =>
            string.Join("/", new[]
            {
                uriBaseProvider.GetUrlString(),
                DocumentsController,
                path.ToString()
            });

        public Uri GenerateDownloadUrl(DocumentPath path, Download download = default(Download))
        {
            // Produces "base/documents/path?download=Name", where Name is the enum member name of
            // download; the default argument uses the Download value 0.
            return new UriBuilder(GetFullUriWithoutQueryParameters(path))
            {
                Query = "download=" + Enum.GetName(typeof(Download), download),
            }.Uri;
        }
    }
}
