/*
 * Extends Constraints with three settings: the allowed auth modes, a required password strength,
 * and the auth modes that need a second factor. All of them are read from and written to JSON as
 * enum names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.DataModel.Cerberus;

// ReSharper disable once CheckNamespace
namespace Portal.DataModel.CerberusV2_1
{
    public class AuthModeConstraints : Constraints
    {
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> Allowed { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public Portal.Auth.PasswordStrengthLevel RequiredPasswordStrength { get; set; }

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> AuthModesWithSecondFactor { get; set; }
    }
}
