/*
 * Maps the reply to a patch-style request into a PatchResult. UsersClient and UserGroupsClient
 * pass its Instance for their patch, append and remove calls. Codes 200 and 412 are accepted. A
 * 200 is a plain success, while a 412 is read as PatchRejectedResponse and its Requisites are
 * returned with a fixed rejection message.
 */
using System;
using System.Collections.Generic;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class PatchResponseMapper : IResponseMapper<PatchResult>
    {
	    public static readonly PatchResponseMapper Instance = new PatchResponseMapper();

	    private static readonly IList<string> RejectedByFilterMessages = new[]
	    {
		    "Запрос на обновление реквизитов был отклонен, т.к. не выполняются условия фильтра."
		};

		public bool CanMap(Response response)
        {
            return (int) response.Code == 200 || (int) response.Code == 412;
        }

        public PatchResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:
					return PatchResult.CreateSuccessful((int) response.Code);
                case ResponseCode.PreconditionFailed:
                    var parsedResponse = JsonSerializer.Instance.Deserialize<PatchRejectedResponse>(response.Content.ToMemoryStream());
                    var remoteRequisites = parsedResponse.Requisites;
					return PatchResult.CreateRejectedByFilter((int) response.Code, RejectedByFilterMessages, remoteRequisites);
                default:
                    // Not reached when CanMap is checked first, since CanMap admits only the two
                    // handled codes.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
