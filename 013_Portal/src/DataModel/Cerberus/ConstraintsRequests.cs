/*
 * Request shapes for reading, resetting and setting authentication constraints.
 * GetAuthConstraintsRequest and ResetAuthConstraintsRequest name a service and a ConstraintTarget.
 * SetAuthConstraintsRequest adds mode lists and optional requirements, and keeps Service and
 * Target out of the JSON body. The SetConstraintsRequest hierarchy instead binds each request to a
 * ServiceArea passed to its constructor and to a ConstraintType fixed by the subclass.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.Auth;

namespace Portal.DataModel.Cerberus
{
    public class GetAuthConstraintsRequest
    {
        public string Service { get; set; }
        public ConstraintTarget Target { get; set; }
    }

    public class ResetAuthConstraintsRequest
    {
        public string Service { get; set; }
        public ConstraintTarget Target { get; set; }
    }

    public class SetAuthConstraintsRequest
    {
        [JsonIgnore]
        public string Service { get; set; }
        [JsonIgnore]
        public ConstraintTarget Target { get; set; }
        /// <summary>
        /// StringEnumConverter writes each list item as its enum member name, not as a number.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> AppendModes { get; set; }
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> RemoveModes { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public PasswordStrengthLevel? RequiredPasswordStrength { get; set; }
        /// <summary>
        /// Nullable, so a request can leave the second-factor requirement unset instead of forcing
        /// true or false.
        /// </summary>
        public bool? RequiredSecondFactor { get; set; }
    }

    public class SetAuthModeConstraintsRequest : SetConstraintsRequest
    {
        public SetAuthModeConstraintsRequest(ServiceArea area) : base(area)
        {
        }

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> AppendModes { get; set; }

        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<CerberusAuthModes> RemoveModes { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public PasswordStrengthLevel? RequiredPasswordStrength { get; set; }

        public bool? RequiredSecondFactor { get; set; }

        /// <summary>
        /// Fixes the constraint kind for this subclass; the base keeps Type abstract and out of the
        /// JSON.
        /// </summary>
        protected internal override ConstraintType Type => ConstraintType.AuthMode;
    }

    public abstract class SetConstraintsRequest
    {
        [JsonIgnore]
        protected internal abstract ConstraintType Type { get; }

        protected SetConstraintsRequest(ServiceArea area)
        {
            Area = area;
        }

        [JsonIgnore]
        public ServiceArea Area { get; set; }
    }

    /// <summary>
    /// The true flag makes any reference to this type a compile-time error, not just a warning.
    /// </summary>
    [System.Obsolete("Deprecated api. Contact #portal, please", true)]
    public class SetIpAddressConstraintsRequest : SetConstraintsRequest
    {
        public SetIpAddressConstraintsRequest(ServiceArea area) : base(area)
        {
        }

        public List<IpAddressRange> AppendRanges { get; set; }
        public List<IpAddressRange> RemoveRanges { get; set; }

        protected internal override ConstraintType Type => ConstraintType.IpAddress;
    }
}
