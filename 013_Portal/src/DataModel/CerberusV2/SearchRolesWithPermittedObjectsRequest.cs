/*
 * Request for roles with permissions on a set of objects, built via Create and a builder that
 * offers only paging (100 from 0 by default). Objects pass through a hash set, so duplicates drop
 * out, and Build copies them into a fresh list. Only Objects is serialized.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class SearchRolesWithPermittedObjectsRequest : IServiceNameRequest, IPaginationRequest
	{
		/// <summary>
		/// Internal, yet JsonConstructor lets Json.NET create it from JSON.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		internal SearchRolesWithPermittedObjectsRequest(
			string service,
			List<Object> objects,
			int take,
			int skip)
		{
			Service = service;
			Objects = objects;
			Take = take;
			Skip = skip;
		}

		[Newtonsoft.Json.JsonIgnore]
		public string Service { get; }

		public List<Object> Objects { get; }

		[Newtonsoft.Json.JsonIgnore]
		public int Take { get; }

		[Newtonsoft.Json.JsonIgnore]
		public int Skip { get; }

		public static SearchRolesWithPermittedObjectsRequestBuilder Create(string service, Object @object)
			=> new SearchRolesWithPermittedObjectsRequestBuilder(service, new HashSet<Object> {@object});

		/// <summary>
		/// A null sequence makes the HashSet constructor throw ArgumentNullException.
		/// </summary>
		public static SearchRolesWithPermittedObjectsRequestBuilder Create(string service, IEnumerable<Object> objects)
			=> new SearchRolesWithPermittedObjectsRequestBuilder(service, new HashSet<Object>(objects));
	}

	public class SearchRolesWithPermittedObjectsRequestBuilder
	{
		readonly string service;
		readonly HashSet<Object> objects;
		int take;
		int skip;

		internal SearchRolesWithPermittedObjectsRequestBuilder(
			string service,
			HashSet<Object> objects)
		{
			this.service = service;
			this.objects = objects;
			take = 100;
			skip = 0;
		}

		public SearchRolesWithPermittedObjectsRequestBuilder WithPagination(int take, int skip = 0)
		{
			this.take = take;
			this.skip = skip;
			return this;
		}

		/// <summary>
		/// Each Build gets its own list, in hash-set order rather than input order.
		/// </summary>
		public SearchRolesWithPermittedObjectsRequest Build() =>
			new SearchRolesWithPermittedObjectsRequest(
				service,
				new List<Object>(objects),
				take,
				skip);
	}
}
