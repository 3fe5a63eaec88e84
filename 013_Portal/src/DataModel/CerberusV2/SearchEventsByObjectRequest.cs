/*
 * Event search by object, with paging and a date window that defaults to 100 items from 0 across
 * every DateTime value. Object is the namespace's own Object type, and every property is
 * JsonIgnore.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
	public class SearchEventsByObjectRequest : IServiceNameRequest, IPaginationRequest
	{
		public SearchEventsByObjectRequest(string service, Object @object)
		{
			Service = service;
			Object = @object;
		}

		[JsonIgnore]
		public string Service { get; }

		[JsonIgnore]
		public Object Object { get; }

		[JsonIgnore]
		public int Take { get; set; } = 100;

		[JsonIgnore]
		public int Skip { get; set; } = 0;

		[JsonIgnore]
		public DateTime StartDate { get; set; } = DateTime.MinValue;

		[JsonIgnore]
		public DateTime EndDate { get; set; } = DateTime.MaxValue;
	}
}
