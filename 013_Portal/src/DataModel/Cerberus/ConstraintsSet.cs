/*
 * Groups the constraint kinds. HasAuthModeConstraints only tests AuthMode for null and stays out
 * of JSON. The IpAddress members are obsolete-as-error, so any reference to them fails to compile.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
	public abstract class Constraints
	{
		protected Constraints()
		{
		}
	}

	public class ConstraintsSet
	{
		public AuthModeConstraints AuthMode { get; set; }

		[Obsolete("Deprecated api. Contact #portal, please", true)]
		public IpAddressConstraints IpAddress { get; set; }

		[JsonIgnore]
		public bool HasAuthModeConstraints => AuthMode != null;

		[Obsolete("Deprecated api. Contact #portal, please", true)]
		[JsonIgnore]
		public bool HasIpAddressConstraints => IpAddress != null;
	}
}
