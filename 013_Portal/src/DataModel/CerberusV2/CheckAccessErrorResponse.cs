/*
 * Error response extended with a fix link and a violation list; CheckObjectsErrorResponse adds
 * nothing of its own.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.DataModel.CerberusV2
{
	internal class CheckAccessErrorResponse : ErrorResponse
	{
		public string ErrorFixUrl { get; set; }

		public List<IViolation> Violations { get; set; }
	}

	internal class CheckObjectsErrorResponse : CheckAccessErrorResponse
	{
	}
}
