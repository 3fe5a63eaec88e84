/*
 * Parameters for starting an upload that patches the document at a path. The three shorter
 * constructors chain into the full one, which rejects a null path and stores the optional fields
 * patch and expiry patch, either of which may be null. Both filters are set after construction,
 * and the content type defaults to application/octet-stream.
 */
using System;
using Drive2.ServiceModel;
using JetBrains.Annotations;
using Drive2.ServiceModel.ExtendedFilter;

namespace Drive2.Client
{
	public class InitPatchUploadRequest
	{
		public InitPatchUploadRequest([NotNull] DocumentPath path)
			: this(path, null, null)
		{
		}

		public InitPatchUploadRequest([NotNull] DocumentPath path, [CanBeNull] FieldsPatch fieldsPatch)
			: this(path, fieldsPatch, null)
		{
		}

		public InitPatchUploadRequest([NotNull] DocumentPath path, [CanBeNull] ExpiryTimePatch expiryTimePatch)
			: this(path, null, expiryTimePatch)
		{
		}
		
		public InitPatchUploadRequest([NotNull] DocumentPath path, [CanBeNull] FieldsPatch fieldsPatch, 
			[CanBeNull] ExpiryTimePatch expiryTimePatch)
		{
			Path = path ?? throw new ArgumentNullException(nameof(path));
			
			FieldsPatch = fieldsPatch;
			ExpiryTimePatch = expiryTimePatch;
		}

		/// <summary>
		/// Each instance gets a fresh GUID string as its upload id unless the caller replaces it.
		/// </summary>
		[NotNull]
		public string UploadId { get; set; } = Guid.NewGuid().ToString();
		[NotNull]
		public string ContentType { get; set; } = "application/octet-stream";
		[NotNull]
		public DocumentPath Path { get; }
		[CanBeNull]
		public FieldsPatch FieldsPatch { get; }
		[CanBeNull]
		public ExpiryTimePatch ExpiryTimePatch { get; }
		[CanBeNull]
		public DriveFilter Filter { get; set; }
		[CanBeNull]
		public DriveFilterEx FilterEx { get; set; }
	}
}
