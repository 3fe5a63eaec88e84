/*
 * Decides whether a response serves a static file by comparing its media type with the type that
 * the registered IContentTypeProvider maps from the request path's extension.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.Telemetry.AspNetCore;

internal static class HttpContextExtensions
{
	/// <summary>
	/// Описывает ли контекст статический файл.
	/// </summary>
	public static bool DoesDescribeStaticFile(this HttpContext httpContext)
	{
		// Only GET responses that already carry a Content-Type qualify; any other method or an
		// empty type means not a static file.
		if (
			!httpContext.Request.Method.Equals("get", StringComparison.OrdinalIgnoreCase) ||
			string.IsNullOrEmpty(httpContext.Response.ContentType)
		)
			return false;

		var contentTypeProvider = httpContext.RequestServices.GetService<IContentTypeProvider>();

		// A path with no known extension mapping, such as /api/orders, is not a static file.
		if (contentTypeProvider.TryGetContentType(httpContext.Request.Path, out var contentType) == false)
			return false;

		var responseContentType = httpContext.Response.ContentType.AsSpan();
		// Parameters after ';' are dropped before the comparison, so 'text/css; charset=utf-8'
		// becomes 'text/css' and matches /site.css without regard to case.
		var separatorIndex = responseContentType.IndexOf(';');
		if (separatorIndex >= 0)
			responseContentType = responseContentType[..separatorIndex];

		return responseContentType.Equals(contentType.AsSpan(), StringComparison.OrdinalIgnoreCase);
	}
}
