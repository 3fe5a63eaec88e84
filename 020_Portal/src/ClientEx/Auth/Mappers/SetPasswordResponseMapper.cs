/*
 * Maps a set-password response. CanMap extends the shared successful mapper with 304, and Map
 * hands 200 to that mapper.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.ClientEx.Auth.Mappers;

internal class SetPasswordResponseMapper : IResponseMapper<OperationResult>
{
    private static readonly SuccessfulResponseMapper successfulMapper = SuccessfulResponseMapper.Instance;

    public bool CanMap(Response response) => successfulMapper.CanMap(response) || response.Code == ResponseCode.NotModified;

    public OperationResult Map(Response response)
    {
        if (response.Code == ResponseCode.Ok)
            return successfulMapper.Map(response);

        if (response.Code == ResponseCode.NotModified)
        {
            // 304 is reported as SamePasswordAlreadySet with no messages.
            return OperationResult.CreateServiceError((int) response.Code, ErrorStatus.SamePasswordAlreadySet, new List<string>());
        }

        // Any code other than 200 and 304 that reaches Map becomes UnknownError, with the raw code
        // kept.
        return OperationResult.CreateError(OperationStatus.UnknownError, (int) response.Code);
    }

    public static SetPasswordResponseMapper Instance = new SetPasswordResponseMapper();
}
