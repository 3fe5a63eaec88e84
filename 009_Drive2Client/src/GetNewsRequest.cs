/*
 * Parameters for reading one newsfeed: the feed name must not be null, empty or whitespace, while
 * offset and limit stay null unless set.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
	public class GetNewsRequest
	{
		public GetNewsRequest([NotNull] string newsfeedName)
		{
			if (string.IsNullOrWhiteSpace(newsfeedName))
				throw new ArgumentException("Newsfeed name can not be empty");
			
			NewsfeedName = newsfeedName;
		}

		[NotNull] public string NewsfeedName { get; }
		[CanBeNull] public long? Offset { get; set; }
		[CanBeNull] public int? Limit { get; set; }
	}
}
