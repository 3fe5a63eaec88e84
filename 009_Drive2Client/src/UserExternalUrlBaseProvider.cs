/*
 * Supplies a fixed base URL given by the user. It is stored as a string with every trailing slash
 * trimmed, so a base ending in "/api//" is returned ending in "/api".
 */
using System;

namespace Drive2.Client
{
    internal class UserExternalUrlBaseProvider : IExternalUrlBaseProvider
    {
        private readonly string uri;

        public UserExternalUrlBaseProvider(Uri uri)
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            this.uri = uri.ToString().TrimEnd('/');
        }

        public string GetUrlString() => uri;
    }
}
