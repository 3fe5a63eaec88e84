/*
 * Request bodies for changing and checking auth-mode constraints. SetAuthConstraintsRequest keeps
 * Service and Target out of the JSON body and writes modes and password strength as enum names.
 * CheckConstraintsRequest pairs a session identity with the constraints checked against it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.Auth;
using Portal.DataModel.Cerberus;

namespace Portal.Common.CerberusV2_1
{
    /// <summary>
    /// Changes a service's auth-mode constraints; service and target go in the path.
    /// </summary>
    public class SetAuthConstraintsRequest
    {
        /// <summary>
        /// JsonIgnore drops this from the body, so the caller must send it elsewhere.
        /// </summary>
        [JsonIgnore]
        public string Service { get; set; }
        [JsonIgnore]
        public ConstraintTarget Target { get; set; }
        /// <summary>
        /// ItemConverterType applies StringEnumConverter to each list element, so the list is
        /// written as names, not integers.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> AppendModes { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> RemoveModes { get; set; }
        /// <summary>
        /// Written as the member name, for example "Strong" rather than 3.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public PasswordStrengthLevel? RequiredPasswordStrength { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> AuthModesWithSecondFactor { get; set; }
    }

    /// <summary>
    /// Checks a session against auth-mode constraints.
    /// </summary>
    public class CheckConstraintsRequest
    {
        public DataModel.CerberusV2.AuthSidIdentity SubjectIdentity { get; set; }

        public DataModel.CerberusV2_1.AuthModeConstraints AuthConstraints { get; set; }
    }
}
