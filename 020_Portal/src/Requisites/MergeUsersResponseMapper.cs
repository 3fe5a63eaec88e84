/*
 * Maps a merge-users response to a MergeUsersResult for the merge and check-merge calls of
 * UsersClient. Only 200 and 409 are accepted, and a 409 body is read as EntityMergeConflicts.
 */
using System;
using System.Collections.Generic;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class MergeUsersResponseMapper : IResponseMapper<MergeUsersResult>
    {
	    public static readonly MergeUsersResponseMapper Instance = new MergeUsersResponseMapper();

	    /// <summary>
	    /// The single fixed message in this list is attached to every conflict result, whatever the
	    /// response body holds.
	    /// </summary>
	    private static readonly IList<string> ConflictErrorMessages = new[]
	    {
		    "Возникли конфликты при объединении реквизитов."
	    };

		public bool CanMap(Response response)
		{
			return (int) response.Code == 200 || (int) response.Code == 409;
		}

		public MergeUsersResult Map(Response response)
		{
			switch (response.Code)
			{
				case ResponseCode.Ok:
					return MergeUsersResult.CreateSuccessful((int) response.Code);
				case ResponseCode.Conflict:
					var conflict = JsonSerializer.Instance.Deserialize<EntityMergeConflicts>(response.Content.ToMemoryStream());
					return MergeUsersResult.CreateConflict((int) response.Code, ConflictErrorMessages, conflict);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
