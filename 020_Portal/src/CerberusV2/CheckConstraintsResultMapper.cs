/*
 * Turns a raw cluster response from a constraint check into a CheckConstraintsResult, used through
 * the shared Instance. Callers are expected to ask CanMap first. A 204 becomes a success without
 * reading the body, 401 and 403 have their JSON body read as error details, and any other code
 * makes Map throw.
 */
using System;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
	public class CheckConstraintsResultMapper : IResponseMapper<CheckConstraintsResult>
	{
		public static readonly CheckConstraintsResultMapper Instance = new CheckConstraintsResultMapper();

		public bool CanMap(Response response)
		{
			return (response.Code == ResponseCode.NoContent || response.Code == ResponseCode.Unauthorized || response.Code == ResponseCode.Forbidden);
		}

		public CheckConstraintsResult Map(Response response)
		{
			switch (response.Code)
			{
				case ResponseCode.NoContent:
					// NoContent has no body, so only the status code, 204, is kept.
					return CheckConstraintsResult.CreateSuccessful((int)response.Code);
				case ResponseCode.Unauthorized:
				case ResponseCode.Forbidden:
					var errorWithContent = JsonSerializer.Instance.Deserialize<CheckObjectsErrorResponse>(response.Content.ToMemoryStream());
					return CheckConstraintsResult.CreateServiceError((int)response.Code, errorWithContent.ErrorStatus, errorWithContent.ErrorMessages, errorWithContent.ErrorFixUrl, errorWithContent.Violations);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
