/*
 * Lists the authentication requirements a request did not meet: the allowed auth modes, the
 * required password strength and whether a second factor is needed. The enum values are read from
 * strings.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Portal.Auth;
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.Cerberus
{
    [PublicAPI]
    public class AuthConstraintsViolations
    {
        [JsonProperty(ItemConverterType = typeof(StringToEnumConverter))]
        public List<CerberusAuthModes> Allowed { get; set; }

        [JsonConverter(typeof(StringToEnumConverter))]
        public PasswordStrengthLevel? RequiredPasswordStrength { get; set; }

        public bool? RequiredSecondFactor { get; set; }
    }
}
