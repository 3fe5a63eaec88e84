/*
 * Maps an error body of the form status plus message list into a client Error.
 */
using System.Collections.Generic;

namespace Portal.Client.Base.Helpers
{
    public class LegacyPortalErrorResponse
    {
        public string ErrorStatus { get; set; }
        public List<string> ErrorMessages { get; set; }
    }
    
    public class LegacyPortalResponseExtractor : JsonResponseExtractor<LegacyPortalErrorResponse>
    {
        protected override Kontur.Api.Client.Errors.Error ConvertError(LegacyPortalErrorResponse legacyResponse)
        {
            // Messages are joined with "; ", so ["a","b"] becomes "a; b". A null model or null
            // list leaves Message null.
            var errorMessage = legacyResponse?.ErrorMessages == null
                ? null
                : string.Join("; ", legacyResponse.ErrorMessages);
            // A null model or null status falls back to the code UnknownError.
            var errorCode = legacyResponse?.ErrorStatus ?? "UnknownError";
            return new Kontur.Api.Client.Errors.Error
            {
                Code = errorCode,
                Message = errorMessage
            };
        }
    }
}
