/*
 * Error response that adds one URL string to the base error fields.
 */
using Portal.Common;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class CheckAccessErrorResponse : ErrorResponse
    {
        public string ErrorFixUrl { get; set; }
    }
}
