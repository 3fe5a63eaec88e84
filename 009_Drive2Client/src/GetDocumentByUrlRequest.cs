/*
 * Parameters for fetching a document by URL: the URL is required and null-checked at construction,
 * while projections and the compatibility flag are optional.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Drive2.Client
{
	public class GetDocumentByUrlRequest : IGetDocumentByUrlRequest
	{
		public GetDocumentByUrlRequest([NotNull]Uri url)
		{
			Url = url ?? throw new ArgumentNullException("Uri");
		}
		
		[NotNull] public Uri Url { get; }
		[CanBeNull] public IReadOnlyList<string> Projections { get; set; }

		public bool EnableDrive1Compatibility { get; set; }
	}
}
