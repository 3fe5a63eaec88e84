/*
 * Plain data holder for a job's name, service, description and list of operation strings.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
	public class Job
	{
		public string Name { get; set; }

		public string Service { get; set; }

		public string Description { get; set; }

		public List<string> Operations { get; set; }
	}
}
