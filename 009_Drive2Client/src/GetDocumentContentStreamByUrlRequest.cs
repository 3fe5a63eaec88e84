/*
 * Parameters for streaming a document's content from a URL, which must be non-null, plus an
 * optional compatibility flag.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
	public class GetDocumentContentStreamByUrlRequest : IGetDocumentContentStreamByUrlRequest
	{
		public GetDocumentContentStreamByUrlRequest([NotNull] Uri url)
		{
			Url = url ?? throw new ArgumentNullException("url");
		}
		
		[NotNull] public Uri Url { get; }
		public bool EnableDrive1Compatibility { get; set; }
	}
}
