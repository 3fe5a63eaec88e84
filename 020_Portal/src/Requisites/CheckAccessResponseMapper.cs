/*
 * Turns a successful service response into an OperationResult carrying an access level. Callers
 * use the shared Instance: CanMap accepts successful codes only, and Map reads the JSON body.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.Requisites
{
    internal class CheckAccessResponseMapper : IResponseMapper<OperationResult<AccessLevel>>
    {
        public static readonly CheckAccessResponseMapper Instance = new CheckAccessResponseMapper();

        public bool CanMap(Response response)
        {
            return response.Code.IsSuccessful();
        }

        public OperationResult<AccessLevel> Map(Response response)
        {
            // Map expects CanMap to have returned true. The body is deserialized as
            // AccessLevelResponse, and only its AccessLevel is kept, together with the numeric
            // status code.
            var accessLevelResponse = JsonSerializer.Instance.Deserialize<AccessLevelResponse>(response.Content.ToMemoryStream()); 
            return OperationResult<AccessLevel>.CreateSuccessful((int) response.Code, accessLevelResponse.AccessLevel);
        }

    }
}
