/*
 * Fetches news items from a named newsfeed through the cluster client, and adds blocking and
 * default-timeout variants. The async call builds a GET to the feed's news path, adding offset and
 * limit as query parameters. It passes that request to the base class's SendRequest with a
 * delegate that parses the response body as JSON into a list of news.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Drive2.Client.Core;
using Drive2.ServiceModel.Newsfeed;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client
{
	internal class Newsfeeds : Entities, INewsfeeds
	{
		public Newsfeeds(IAuthProvider authProvider, IClusterClient clusterClient)
			: base(authProvider, clusterClient)
		{
		}
		
		public Task<Drive2Result<IReadOnlyList<News>>> GetNewsAsync(GetNewsRequest request, TimeSpan timeout)
		{
			var newsRequest = Request.Get("v2/newsfeeds/" + request.NewsfeedName + "/news")
				.WithAdditionalQueryParameter("offset", request.Offset)
				.WithAdditionalQueryParameter("limit", request.Limit);
			
			return SendRequest(newsRequest, response => response.Content.ToArray().FromJson<IReadOnlyList<News>>(), timeout);
		}
	}

	public static class NewsfeedsExtensions
	{
		public static Drive2Result<IReadOnlyList<News>> GetNews(this INewsfeeds newsfeeds, GetNewsRequest request, TimeSpan timeout)
		{
			// Blocks the calling thread until the async call finishes. GetResult rethrows a
			// failure directly rather than wrapped in an AggregateException.
			return newsfeeds.GetNewsAsync(request, timeout).ConfigureAwait(false).GetAwaiter().GetResult();
		}

		public static Task<Drive2Result<IReadOnlyList<News>>> GetNewsAsync(this INewsfeeds newsfeeds, 
			GetNewsRequest request)
		{
			return newsfeeds.GetNewsAsync(request, DefaultTimeouts.DefaultTimeout);
		}

		public static Drive2Result<IReadOnlyList<News>> GetNews(this INewsfeeds newsfeeds, 
			GetNewsRequest request)
		{
			return newsfeeds.GetNewsAsync(request, DefaultTimeouts.DefaultTimeout).ConfigureAwait(false).GetAwaiter().GetResult();
		}
	}
}
