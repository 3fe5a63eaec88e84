/*
 * Parameters for starting an upload of a new document at a non-null path. The upload id defaults
 * to a fresh GUID string and the content type to application/octet-stream. The boolean options
 * default to false, and fields, bindings and days to live stay null unless set.
 */
using System;
using System.Collections.Generic;
using Drive2.ServiceModel;
using JetBrains.Annotations;

namespace Drive2.Client
{
	public class InitUploadRequest
	{
		public InitUploadRequest([NotNull] DocumentPath path)
		{
			Path = path ?? throw new ArgumentNullException("path");
		}

		[NotNull]
		public string UploadId { get; set; } = Guid.NewGuid().ToString();
		[NotNull]
		public string ContentType { get; set; } = "application/octet-stream";
		[NotNull]
		public DocumentPath Path { get; }
		[CanBeNull]
		public IReadOnlyDictionary<string, DriveDocumentValue> Fields { get; set; }
		public bool ReplaceIfExists { get; set; }
		public bool ReplaceChildren { get; set; }
		public bool CompletePathIfAbsent { get; set; }
		[CanBeNull]
		public IReadOnlyList<string> BindTo { get; set; }
		[CanBeNull]
		public int? DaysToLive { get; set; }
	}
}
