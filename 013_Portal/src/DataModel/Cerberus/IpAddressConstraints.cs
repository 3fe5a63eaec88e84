/*
 * List of allowed address ranges, marked obsolete-as-error so any use fails to compile.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
	[Obsolete("Deprecated api. Contact #portal, please", true)]
	public class IpAddressConstraints : Constraints
	{
		public IList<IpAddressRange> AllowedRanges { get; set; }
	}
}
