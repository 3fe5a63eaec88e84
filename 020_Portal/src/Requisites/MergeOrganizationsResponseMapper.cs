/*
 * Maps a merge-organizations response with status 200 or 409 to a MergeOrganizationsResult. A 200
 * becomes a success and its body is not read. A 409 has its body deserialized as
 * EntityMergeConflicts, and a fixed conflict message is attached.
 */
using System;
using System.Collections.Generic;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class MergeOrganizationsResponseMapper : IResponseMapper<MergeOrganizationsResult>
    {
	    public static readonly MergeOrganizationsResponseMapper Instance = new MergeOrganizationsResponseMapper();

	    private static readonly IList<string> ConflictErrorMessages = new[]
	    {
		    "Возникли конфликты при объединении реквизитов."
	    };

		public bool CanMap(Response response)
		{
			// Map throws for any other code, so it must only be called after CanMap has returned
			// true.
			return (int) response.Code == 200 || (int) response.Code == 409;
		}

		public MergeOrganizationsResult Map(Response response)
		{
			switch (response.Code)
			{
				case ResponseCode.Ok:
					return MergeOrganizationsResult.CreateSuccessful((int) response.Code);
				case ResponseCode.Conflict:
					var conflict = JsonSerializer.Instance.Deserialize<EntityMergeConflicts>(response.Content.ToMemoryStream());
					return MergeOrganizationsResult.CreateConflict((int) response.Code, ConflictErrorMessages, conflict);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
