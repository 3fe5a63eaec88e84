/*
 * Parameters for reading a document's content by URL: a required, null-checked URL, plus an
 * optional content range and compatibility flag.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
	public class GetDocumentContentByUrlRequest : IGetDocumentContentByUrlRequest
	{
		public GetDocumentContentByUrlRequest([NotNull] Uri url)
		{
			Url = url ?? throw new ArgumentNullException("Uri");
		}

		[NotNull] public Uri Url { get; }
		[CanBeNull] public ContentRange Range { get; set; }

		public bool EnableDrive1Compatibility { get; set; }
	}
}
