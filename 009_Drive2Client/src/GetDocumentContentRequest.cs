/*
 * Parameters for reading a document's content by path: a null path throws at construction, the
 * range may stay null, and the compatibility flag starts false.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
	public class GetDocumentContentRequest : IGetDocumentContentRequest
	{
		public GetDocumentContentRequest([NotNull]DocumentPath path)
		{
			Path = path ?? throw new ArgumentNullException("path");
		}

		[NotNull] public DocumentPath Path { get; }
		[CanBeNull] public ContentRange Range { get; set; }
		public bool EnableDrive1Compatibility { get; set; } = false;
	}
}
