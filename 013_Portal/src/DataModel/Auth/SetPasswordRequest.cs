/*
 * Password-setting body; Json.NET rejects input that lacks a non-null password, while oldPassword
 * may be omitted.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Auth
{
    public class SetPasswordRequest
    {
        [JsonProperty(Required = Required.Always, PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }
    }
}
