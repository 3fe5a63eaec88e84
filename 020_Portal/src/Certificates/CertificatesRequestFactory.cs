/*
 * Turns certificate operations into HTTP requests against the certificate API without sending
 * them. Each method starts a builder with an HTTP method, a path and an optional session id. It
 * then adds a body, a field selection, a filter or search parameters as the operation needs, and
 * returns the built Request.
 */
using Portal.Common;
using Vostok.Clusterclient.Core.Model;
using Portal.Requisites;

namespace Portal.Certificates
{
	internal class CertificatesRequestFactory : ICertificatesRequestsFactory
	{
		private const string ApiVersion = "v1/";
		/// <summary>
		/// Resolves to certapi/v1/certificates; routes below append a slash plus a thumbprint,
		/// register or search.
		/// </summary>
		private const string BasePath = "certapi/" + ApiVersion + "certificates";
		private readonly RequestBuilderFactory factory;

		public CertificatesRequestFactory(IAuthenticationProvider provider)
		{
			factory = new RequestBuilderFactory(provider);
		}

		public Request RegisterRequest(RegisterRequest request, string sessionId = null)
		{
			// The thumbprint goes into the path as given, so a thumbprint AB12 gives
			// certapi/v1/certificates/AB12; only the raw data and the requisites, sent as
			// metadata, travel in the body.
			return factory
				.CreateRequestBuilderWithSessionId("PUT", $"{BasePath}/{request.Thumbprint}",
					sessionId)
				.SetBody(new { rawData = request.RawData, metadata = request.Requisites })
				.Build();
		}

		/// <summary>
		/// Unlike the single register, the whole request object is sent as the body to the register
		/// route.
		/// </summary>
		public Request BatchRegisterRequest(BatchRegisterRequest request, string sessionId = null)
		{
			return factory
				.CreateRequestBuilderWithSessionId("POST", $"{BasePath}/register",
					sessionId)
				.SetBody(request)
				.Build();
		}

		/// <summary>
		/// The body separates field updates from deletions, and the request's filter is applied on
		/// top.
		/// </summary>
		public Request UpdateRequest(UpdateRequest request, string sessionId = null)
		{
			return factory
				.CreateRequestBuilderWithSessionId("PATCH", $"{BasePath}/{request.Thumbprint}",
					sessionId)
				.SetBody(new { updates = request.Updates, deletes = request.Deletes })
				.SetFilter(request.Filter)
				.Build();
		}

		public Request GetRequest(GetRequest getRequest, string sessionId = null)
		{
			return factory
				.CreateRequestBuilderWithSessionId("GET", $"{BasePath}/{getRequest.Thumbprint}",
					sessionId)
				.SetFields(getRequest.Fields)
				.Build();
		}

		/// <summary>
		/// Uses POST on the bare base path so the list of thumbprints travels in the body; the
		/// field selection is still applied as for a single get.
		/// </summary>
		public Request BatchGetRequest(BatchGetRequest getRequest, string sessionId = null)
		{
			return factory
				.CreateRequestBuilderWithSessionId("POST", BasePath, sessionId)
				.SetFields(getRequest.Fields)
				.SetBody(new { thumbprints = getRequest.Thumbprints })
				.Build();
		}

		public Request SearchRequest(SearchRequest searchRequest, string sessionId = null)
		{
			return factory
				.CreateRequestBuilderWithSessionId("GET", $"{BasePath}/search",
					sessionId)
				.SetSearchRequest(searchRequest)
				.Build();
		}
	}
}
