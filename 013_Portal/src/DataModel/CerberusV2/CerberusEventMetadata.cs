/*
 * Record holding who performed an event, when, from which IP address string, and the stated
 * reason.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
	public record CerberusEventMetadata
	{
		public string PerformedByService { get; set; }

		public string PerformedByUser { get; set; }

		public DateTime PerformedAt { get; set; }

		public string IpAddress { get; set; }

		public string Reason { get; set; }
	}
}
