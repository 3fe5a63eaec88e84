/*
 * Maps responses from an object check into CheckObjectsResult, used through the shared Instance,
 * for the codes CanMap accepts. A 200 body is deserialized as CheckObjectsResponse and wrapped as
 * a success. 401 and 403 bodies are deserialized as CheckObjectsErrorResponse, and their fields
 * are passed on one by one as a service error.
 */
using System;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
	internal class CheckObjectsResultMapper : IResponseMapper<CheckObjectsResult>
	{
		public static readonly CheckObjectsResultMapper Instance = new CheckObjectsResultMapper();

		public bool CanMap(Response response)
		{
			return (response.Code == ResponseCode.Ok || response.Code == ResponseCode.Unauthorized || response.Code == ResponseCode.Forbidden);
		}

		public CheckObjectsResult Map(Response response)
		{
			switch (response.Code)
			{
				case ResponseCode.Ok:
					var checkObjectsResponse = JsonSerializer.Instance.Deserialize<CheckObjectsResponse>(response.Content.ToMemoryStream());
					return CheckObjectsResult.CreateSuccessful((int)response.Code, checkObjectsResponse);
				case ResponseCode.Unauthorized:
				case ResponseCode.Forbidden:
					var errorResponse = JsonSerializer.Instance.Deserialize<CheckObjectsErrorResponse>(response.Content.ToMemoryStream());
					return CheckObjectsResult.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages, errorResponse.ErrorFixUrl, errorResponse.Violations);
				default:
					// Reached only when Map is called on a code CanMap rejects, for example 404.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
