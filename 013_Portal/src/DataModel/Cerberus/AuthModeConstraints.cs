/*
 * Auth-mode constraint payload: allowed auth modes and the required password strength, both
 * serialized as enum names, plus a second-factor flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Portal.DataModel.Cerberus
{
	public class AuthModeConstraints : Constraints
	{
		[JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
		public List<CerberusAuthModes> Allowed { get; set; }

		[JsonConverter(typeof(StringEnumConverter))]
		public Portal.Auth.PasswordStrengthLevel RequiredPasswordStrength { get; set; }

		public bool RequiredSecondFactor { get; set; }
	}
}
