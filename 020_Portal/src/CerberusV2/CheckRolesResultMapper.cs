/*
 * Turns a Cerberus roles-check response into a CheckRolesResult. CanMap accepts exactly three
 * codes: Ok, Unauthorized and Forbidden. Map reads a CheckRolesResponse body for Ok and an error
 * body for the other two. Callers should ask CanMap first, because Map throws for any other code.
 */
namespace Portal.CerberusV2
{
    using Portal.Common;
    using Portal.Common.Cerberus;
    using Portal.DataModel.CerberusV2;

    using Vostok.Clusterclient.Core.Model;

    internal class CheckRolesResultMapper : IResponseMapper<CheckRolesResult>
    {
        /// <summary>
        /// The mapper holds no state, so one shared instance is enough.
        /// </summary>
        public static readonly CheckRolesResultMapper Instance = new CheckRolesResultMapper();

        public bool CanMap(Response response)
        {
            // By De Morgan, the first clause is true only for Ok or Unauthorized, and the second
            // adds Forbidden. Any other code, such as 404 or 500, gives false.
            return !(response.Code != ResponseCode.Ok
                     && response.Code != ResponseCode.Unauthorized)
                   || response.Code == ResponseCode.Forbidden;
        }

        public CheckRolesResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:
                {
                    var result = JsonSerializer.Instance.Deserialize<CheckRolesResponse>(response.Content.ToMemoryStream());
                    return CheckRolesResult.CreateSuccessful((int)response.Code, result);
                }
                case ResponseCode.Unauthorized:
                case ResponseCode.Forbidden:
                {
                    // Both denial codes carry the same error body shape. Its status, messages, fix
                    // URL and violations are copied into the result along with the numeric HTTP
                    // code.
                    var error = JsonSerializer.Instance.Deserialize<CheckRolesErrorResponse>(response.Content.ToMemoryStream());
                    return CheckRolesResult.CreateServiceError(
                        (int)response.Code,
                        error.ErrorStatus,
                        error.ErrorMessages,
                        error.ErrorFixUrl,
                        error.Violations);
                }
                // Reached only for codes that CanMap rejects.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
