/*
 * Checks a user URL against the whitelist, then classifies it by its first three path segments. A
 * Drive1 prefix is rewritten into the matching Drive2 documents path with the query dropped, a
 * Drive2 prefix passes through unchanged, and anything else is rejected. Both kinds of rejection
 * throw Drive2ClientException.
 */
using System;
using System.Linq;
using Drive2.Client.Core;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    internal class UserUrlProcessor : IUrlProcessor
    {
        private static readonly string[] Drive1Segments = {"drive/", "v1/", "contents/"};
        private static readonly string[] Drive2Segments = {"drive/", "v2/", "documents/"};

        private readonly IUserUrlValidator userUrlValidator;

        internal UserUrlProcessor(IUserUrlValidator userUrlValidator) =>
            this.userUrlValidator = userUrlValidator;

        public (Uri url, PathOrigin origin) GetUrlAndOriginOrThrow(Uri uri)
        {
            if (!userUrlValidator.IsWhitelisted(uri))
            {
                throw new Drive2ClientException($"Domain {uri.Host} is not whitelisted");
            }

            PathOrigin origin;

            // Uri.Segments starts with the root "/" and keeps trailing slashes, so the prefix is
            // compared at indices 1 to 3 with the slashes included.
            if (uri.Segments.Skip(1).Take(3).SequenceEqual(Drive1Segments))
            {
                // Counts the segments after the root and the three prefix segments, leaving out a
                // trailing metadata segment. For example, /drive/v1/contents/a/b/metadata has 7
                // segments, so end is 3 and then 2, which keeps a/ and b/ and yields
                // drive/v2/documents/a/b.
                var end = uri.Segments.Length - 4;
                if (uri.Segments.Last() == "metadata")
                    end--;

                var builder = new UriBuilder(uri)
                {
                    Path = string.Join("", Drive2Segments.Concat(uri.Segments.Skip(4).Take(end))).Trim('/'),
                    Query = ""
                };

                uri = builder.Uri;
                origin = PathOrigin.Drive1;
            }
            else if (uri.Segments.Skip(1).Take(3).SequenceEqual(Drive2Segments))
                origin = PathOrigin.Drive2;
            else
                throw new Drive2ClientException("Uri is of unknown origin");

            return (uri, origin);
        }
    }
}
