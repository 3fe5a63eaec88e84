/*
 * Turns typed document requests into HTTP calls and parses the responses into typed results. Each
 * public method builds a Request with a path, query parameters and body, then passes it to the
 * inherited SendRequest with a parser delegate and a timeout. Reads come in pairs, by path or by
 * URL. Both forms funnel into one private method per download mode, which adds the mode, the
 * compatibility flag, projections or a byte range. Streaming reads fetch the first chunk directly
 * and give a ContentStream a delegate for fetching later ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using JetBrains.Annotations;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client
{
	/// <summary>
	/// Document operations client; request building lives here, while sending and result wrapping
	/// come from the Entities base class.
	/// </summary>
	internal class Documents : Entities, IDocuments
	{
		/// <summary>
		/// 4 * 1024 * 1024 = 4194304 bytes. It is the chunk size handed to ContentStream, and the
		/// first streamed range is 0..PartSize - 1 because range ends are inclusive.
		/// </summary>
		private const int PartSize = 4*1024*1024; // 4Mb
        
		/// <summary>
		/// Used only when a read is addressed by URL instead of by path.
		/// </summary>
		[NotNull] private readonly IUrlProcessor urlProcessor;

		public Documents([NotNull] IAuthProvider authProvider, [NotNull] Vostok.Clusterclient.Core.IClusterClient clusterClient, [NotNull] IUrlProcessor urlProcessor) : base(authProvider, clusterClient)
		{
			this.urlProcessor = urlProcessor;
		}

		/// <summary>
		/// Sends a PUT to the document path with the write flags as query parameters and fields
		/// plus optional content as the body; the response body is parsed as the stored Document
		/// JSON.
		/// </summary>
		public Task<Drive2Result<Document>> WriteAsync(WriteDocumentRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Put($"v2/documents/{request.Path}").
				WithAdditionalQueryParameter("replace-if-exists", request.ReplaceIfExists).
				WithAdditionalQueryParameter("days-to-live", request.DaysToLive).
				WithAdditionalQueryParameter("replace-children", request.ReplaceChildren).
				WithAdditionalQueryParameter("complete-path", request.CompletePathIfAbsent).
				WithContent(request.Fields, request.ContentToUpload);

			// Adds one bind-to parameter per node name, so BindTo ["a", "b"] yields bind-to=a and
			// bind-to=b; a null or empty list adds none.
			if (request.BindTo != null && request.BindTo.Any())
				httpRequest = request.BindTo?.Aggregate(httpRequest, (acc, nodeName) => acc.WithAdditionalQueryParameter("bind-to", nodeName));

			return SendRequest(
				httpRequest,
				r => r.Content.ToArray().FromJson<Document>(),
				timeout);
		}

		/// <summary>
		/// Metadata-only read; GetInternalAsync adds download=fields to the request.
		/// </summary>
		public Task<Drive2Result<Document>> GetAsync(GetDocumentRequest request, TimeSpan timeout)
		{
			return GetInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		public Task<Drive2Result<Document>> GetAsync(GetDocumentByUrlRequest request, TimeSpan timeout)
		{
			return GetInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		/// <summary>
		/// Content-only read; the body bytes are returned without JSON parsing.
		/// </summary>
		public Task<Drive2Result<DownloadedContent>> GetContentAsync(GetDocumentContentRequest request, TimeSpan timeout)
		{
			return GetContentInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		public Task<Drive2Result<DownloadedContent>> GetContentAsync(GetDocumentContentByUrlRequest request, TimeSpan timeout)
		{
			return GetContentInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		/// <summary>
		/// Reads metadata and content in one multipart response.
		/// </summary>
		public Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(GetDocumentRequest request, TimeSpan timeout)
		{
			return GetDocumentAndContentInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		public Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentAsync(GetDocumentByUrlRequest request, TimeSpan timeout)
		{
			return GetDocumentAndContentInternalAsync(GetBasicGetRequest(request), request, timeout);
		}

		/// <summary>
		/// The first delegate fetches bytes 0..4194303 up front. The second rebuilds the same
		/// request for whatever range the stream asks for later and keeps the compatibility flag.
		/// timeoutPerRequest applies to each chunk request on its own, not to the whole download.
		/// </summary>
		public Task<Drive2Result<Stream>> GetContentStreamAsync(GetDocumentContentStreamRequest request, TimeSpan timeoutPerRequest)
		{
			return GetContentStreamInternalAsync(
				() => GetContentAsync(new GetDocumentContentRequest(request.Path)
				{
					Range = new ContentRange(0, PartSize - 1),
					EnableDrive1Compatibility = request.EnableDrive1Compatibility,
				}, timeoutPerRequest),
				x => GetContentAsync(new GetDocumentContentRequest(request.Path)
				{
					Range = x,
					EnableDrive1Compatibility = request.EnableDrive1Compatibility,
				}, timeoutPerRequest));
		}

		/// <summary>
		/// Same as the path-based stream, but every chunk request is resolved from the URL again
		/// through GetBasicGetRequest.
		/// </summary>
		public Task<Drive2Result<Stream>> GetContentStreamByUrlAsync(GetDocumentContentStreamByUrlRequest request, TimeSpan timeoutPerRequest)
		{
			return GetContentStreamInternalAsync(
				() => GetContentAsync(new GetDocumentContentByUrlRequest(request.Url)
				{
					Range = new ContentRange(0, PartSize - 1),
					EnableDrive1Compatibility = request.EnableDrive1Compatibility,
				}, timeoutPerRequest),
				x => GetContentAsync(new GetDocumentContentByUrlRequest(request.Url)
				{
					Range = x,
					EnableDrive1Compatibility = request.EnableDrive1Compatibility,
				}, timeoutPerRequest));
		}

		/// <summary>
		/// KeepExistingContent is true only when a content patch exists but carries no upload. With
		/// ContentPatch null it is false, and with ContentToUpload null it is true.
		/// MakeExpiryTimePermanent falls back to false when there is no expiry patch, while the
		/// other expiry fields stay null.
		/// </summary>
		public Task<Drive2Result<Document>> PatchAsync(PatchDocumentRequest request, TimeSpan timeout)
		{
			var httpRequest = Request
				.Patch($"v2/documents/{request.Path}")
				.WithContent(new
				{
					FieldsToUpdate = request.FieldsPatch?.FieldsToUpdate,
					FieldsToDelete = request.FieldsPatch?.FieldsToDelete,
					KeepExistingContent = request.ContentPatch != null && request.ContentPatch.ContentToUpload == null,
					MakeExpiryTimePermanent = request.ExpiryTimePatch?.MakePermanent ?? false,
					NewDaysToLive = request.ExpiryTimePatch?.NewDaysToLive,
					UseMaxExpiryTime = request.ExpiryTimePatch?.UseMaxExpiryTime,
					Filter = request.Filter,
					FilterEx = request.FilterEx,
				}, request.ContentPatch?.ContentToUpload);
			return SendRequest(
				httpRequest,
				r => r.Content.ToArray().FromJson<Document>(),
				timeout);
		}

		/// <summary>
		/// The copy mode is sent as the enum's ToString text, and the response body is ignored in
		/// favour of Unit.
		/// </summary>
		public Task<Drive2Result<Unit>> CopyAsync(CopyDocumentRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Post("v2/documents/copy")
				.WithAdditionalQueryParameter("copy-mode", request.CopyMode.ToString())
				.WithAdditionalQueryParameter("replace-if-exists", request.ReplaceIfExists)
				.WithAdditionalQueryParameter("replace-children", request.ReplaceChildren)
				.WithAdditionalQueryParameter("complete-path", request.CompletePathIfAbsent)
				.WithJsonContent(request.Copy);
			return SendRequest(
				httpRequest,
				response => Unit.Instance,
				timeout);
		}

		/// <summary>
		/// Behaves like copy but without a copy mode, adding a recursive flag instead; success
		/// yields Unit.
		/// </summary>
		public Task<Drive2Result<Unit>> MoveAsync(MoveDocumentRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Post("v2/documents/move")
				.WithAdditionalQueryParameter("recursive", request.Recursive)
				.WithAdditionalQueryParameter("replace-if-exists", request.ReplaceIfExists)
				.WithAdditionalQueryParameter("replace-children", request.ReplaceChildren)
				.WithAdditionalQueryParameter("complete-path", request.CompletePathIfAbsent)
				.WithJsonContent(request.Move);
			return SendRequest(
				httpRequest,
				response => Unit.Instance,
				timeout);
		}

		/// <summary>
		/// The search criteria go as a JSON body and the reply is parsed as a JSON array of
		/// documents.
		/// </summary>
		public Task<Drive2Result<IReadOnlyList<Document>>> SearchAsync(SearchDocumentsRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Post("v2/documents/search")
				.WithJsonContent(request.Search);
			return SendRequest(
				httpRequest,
				response => response.Content.ToArray().FromJson<IReadOnlyList<Document>>(),
				timeout);
		}

		public Task<Drive2Result<DocumentsCount>> CountAsync(CountDocumentsRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Post("v2/documents/count")
				.WithJsonContent(request.Count);
			return SendRequest(
				httpRequest,
				response => response.Content.ToArray().FromJson<DocumentsCount>(),
				timeout);
		}

		/// <summary>
		/// The recursive flag is passed as a query parameter; any response body is discarded.
		/// </summary>
		public Task<Drive2Result<Unit>> DeleteAsync(DeleteDocumentRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Delete($"v2/documents/{request.Path}")
				.WithAdditionalQueryParameter("recursive", request.Recursive);
			return SendRequest(
				httpRequest,
				response => Unit.Instance,
				timeout);
		}

		public Task<Drive2Result<PublicLink>> CreatePublicLinkAsync(CreateLinkRequest request, TimeSpan timeout)
		{
			var httpRequest = Request.Post("v2/documents/create-link")
				.WithJsonContent(request.LinkInfo);
			return SendRequest(
				httpRequest,
				r => r.Content.ToArray().FromJson<PublicLink>(),
				timeout);
		}

		public Task<Drive2Result<Unit>> DeletePublicLinkAsync(DeletePublicLinkRequest request, TimeSpan timeout)
		{
			// Id is concatenated directly into the path, and the link type goes in the query.
			var httpRequest = Request.Post("v2/documents/delete-link/" + request.Id)
				.WithAdditionalQueryParameter("link-type", request.LinkType);
			return SendRequest(
				httpRequest,
				r => Unit.Instance,
				timeout);
		}

		/// <summary>
		/// Awaits only the first chunk before returning. A null content, which comes from an empty
		/// response body, maps to a null stream instead of an empty ContentStream.
		/// </summary>
		private async Task<Drive2Result<Stream>> GetContentStreamInternalAsync(
			Func<Task<Drive2Result<DownloadedContent>>> makeInitialRequest,
			Func<ContentRange, Task<Drive2Result<DownloadedContent>>> makeGetContentFunc)
		{
			var initialResult = await makeInitialRequest().ConfigureAwait(false);

			return initialResult.Map<Stream>(content => content == null ? null : new ContentStream(makeGetContentFunc, PartSize, content));
		}

		/// <summary>
		/// The request is marked download=content. The parser keeps the body as an ArraySegment and
		/// takes the ETag, the content type and any returned range from the headers.
		/// </summary>
		private Task<Drive2Result<DownloadedContent>> GetContentInternalAsync(Request httpRequest, IGetDocumentContentRequestParameters parameters, TimeSpan timeout)
		{
			httpRequest = httpRequest.WithAdditionalQueryParameter("download", "content");

			if (parameters.EnableDrive1Compatibility)
				httpRequest = httpRequest.WithAdditionalQueryParameter("d1-compatibility", true);

			// A set Range becomes an HTTP Range header built from its From and To values.
			if (parameters.Range != null)
				httpRequest = httpRequest.WithRangeHeader(parameters.Range.From, parameters.Range.To);

			return SendRequest(
				httpRequest,
				r =>
				{
					// A missing Content-Range header leaves range null, while a present but
					// unparseable one throws FormatException from inside the parser.
					ContentRange range = null;
					if (r.Headers.ContentRange != null && !ContentRange.TryParse(r.Headers.ContentRange, out range))
						throw new FormatException("Range format is not supported");

					var eTag = r.Headers.ETag;
					// A zero-length body yields null, which GetContentStreamInternalAsync turns
					// into a null stream.
					return r.Content.Length == 0 ? null : new DownloadedContent(r.Content.ToArraySegment(), eTag, r.Headers.ContentType, range);
				}, timeout);
		}

		/// <summary>
		/// The request is marked download=multipart, and one projections parameter is added per
		/// field name.
		/// </summary>
		private Task<Drive2Result<DocumentAndContent>> GetDocumentAndContentInternalAsync(Request httpRequest, IGetDocumentRequestParameters parameters, TimeSpan timeout)
		{
			httpRequest = httpRequest.WithAdditionalQueryParameter("download", "multipart");

			if (parameters.EnableDrive1Compatibility)
				httpRequest = httpRequest.WithAdditionalQueryParameter("d1-compatibility", true);

			if (parameters.Projections != null && parameters.Projections.Any())
			{
				httpRequest = parameters.Projections.Aggregate(
					httpRequest,
					(req, fieldName) => req.WithAdditionalQueryParameter("projections", fieldName));
			}

			return SendRequest(
				httpRequest,
				r =>
				{
					// The raw bytes are wrapped with the response's Content-Type so the multipart
					// boundary can be found. The parser delegate is synchronous, so the async
					// reads block with GetResult.
					var parts = new ByteArrayContent(r.Content.ToArray()) {Headers = {ContentType = MediaTypeHeaderValue.Parse(r.Headers.ContentType)}}
						.ReadAsMultipartAsync()
						.GetAwaiter()
						.GetResult().
						Contents;

					// One part means metadata only, and two parts mean metadata followed by
					// content. Any other count throws.
					if (parts.Count != 2 && parts.Count != 1)
					{
						throw new Drive2ClientException($"Unknown response from server. Should contain either 1 or 2 parts parts but got {parts.Count}");
					}
					if (parts.Count == 1)
					{
						var document = parts.First().ReadAsByteArrayAsync().GetAwaiter().GetResult().FromJson<Document>();
						return new DocumentAndContent(document, null);
					}
					else
					{
						var document = parts.First().ReadAsByteArrayAsync().GetAwaiter().GetResult().FromJson<Document>();
						var content = parts.Last().ReadAsByteArrayAsync().GetAwaiter().GetResult();
						// The content type comes from the parsed document, not the part headers,
						// and the range is null because the whole content came back.
						return new DocumentAndContent(document, new DownloadedContent(content, r.Headers.ETag, document.Content.Type, null));
					}
				}, timeout);
		}

		/// <summary>
		/// Same query building as the multipart read but with download=fields, and the body is
		/// parsed as one Document.
		/// </summary>
		private Task<Drive2Result<Document>> GetInternalAsync(Request httpRequest, IGetDocumentRequestParameters parameters, TimeSpan timeout)
		{
			httpRequest = httpRequest.WithAdditionalQueryParameter("download", "fields");

			if (parameters.EnableDrive1Compatibility)
				httpRequest = httpRequest.WithAdditionalQueryParameter("d1-compatibility", true);

			if (parameters.Projections != null && parameters.Projections.Any())
			{
				httpRequest = parameters.Projections.Aggregate(
					httpRequest,
					(req, fieldName) => req.WithAdditionalQueryParameter("projections", fieldName));
			}

			return SendRequest(
				httpRequest,
				r => r.Content.ToArray().FromJson<Document>(),
				timeout);
		}

		/// <summary>
		/// urlProcessor splits the URL into a request address and an origin, and the origin is sent
		/// as path-origin.
		/// </summary>
		private Request GetBasicGetRequest(IGetByUrlRequest request)
		{
			var (uri, origin) = urlProcessor.GetUrlAndOriginOrThrow(request.Url);
			return Request.Get(uri).WithAdditionalQueryParameter("path-origin", origin);
		}

		/// <summary>
		/// The path is interpolated as is under v2/documents/.
		/// </summary>
		private Request GetBasicGetRequest(IGetByPathRequest request)
		{
			return Request.Get($"v2/documents/{request.Path}");
		}
	}
}
