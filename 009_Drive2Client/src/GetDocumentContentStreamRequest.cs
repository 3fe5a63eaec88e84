/*
 * Parameters for streaming a document's content by path: a null path throws at construction, and
 * the compatibility flag starts false.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
	public class GetDocumentContentStreamRequest : IGetDocumentContentStreamRequest
	{
		public GetDocumentContentStreamRequest([NotNull]DocumentPath path)
		{
			Path = path ?? throw new ArgumentNullException("path");
		}

		[NotNull] public DocumentPath Path { get; }
		public bool EnableDrive1Compatibility { get; set; } = false;
	}
}
