/*
 * Parameters for fetching a document by path, serving both the by-path and document-parameter
 * request interfaces; the path is required, while projections and the compatibility flag are
 * optional.
 */
using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using Drive2.ServiceModel;

namespace Drive2.Client
{
	public class GetDocumentRequest : IGetByPathRequest, IGetDocumentRequestParameters
	{
		public GetDocumentRequest([NotNull]DocumentPath path)
		{
			Path = path ?? throw new ArgumentNullException("path");
		}

		[NotNull] public DocumentPath Path { get; }
		[CanBeNull] public IReadOnlyList<string> Projections { get; set; }

		public bool EnableDrive1Compatibility { get; set; }
	}
}
