/*
 * Checks a URL's host against a domain list fetched on every call. A null list allows any host,
 * while a non-null list needs an exact string match with the host.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Drive2.Client
{
	internal class UserUrlValidator : IUserUrlValidator
	{
		private readonly Func<IReadOnlyList<string>> getDomainWhitelist;
		
		public UserUrlValidator(Func<IReadOnlyList<string>> getDomainWhitelist)
		{
			this.getDomainWhitelist = getDomainWhitelist;
		}
		
		public bool IsWhitelisted(Uri url)
		{
			var whitelist = getDomainWhitelist();

			return whitelist == null || whitelist.Any(domain => url.Host == domain);
		}
	}
}
