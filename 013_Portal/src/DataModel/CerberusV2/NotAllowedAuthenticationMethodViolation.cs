/*
 * Violation with Type fixed to NotAllowedAuthenticationMethod; it lists the auth modes actually
 * used beside those allowed.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class NotAllowedAuthenticationMethodViolation : IViolation
	{
		public ViolationType Type => ViolationType.NotAllowedAuthenticationMethod;

		public List<Portal.DataModel.Cerberus.CerberusAuthModes> ActualMethods { get; set; }

		public List<Portal.DataModel.Cerberus.CerberusAuthModes> AllowedMethods { get; set; }
	}
}
