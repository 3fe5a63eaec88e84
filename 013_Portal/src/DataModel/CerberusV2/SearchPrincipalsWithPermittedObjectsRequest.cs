/*
 * Request for principals holding permissions on a set of objects, created through Create and its
 * builder. The builder collects objects and principal types in hash sets, so duplicates are
 * dropped. Build then copies them into new lists, so later builder calls leave built requests
 * unchanged. Only Objects is serialized; service, types, flag and paging are JsonIgnore.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
	public class SearchPrincipalsWithPermittedObjectsRequest : IServiceNameRequest, IPaginationRequest
	{
		/// <summary>
		/// Internal but marked JsonConstructor, so Json.NET can still build instances from JSON.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		internal SearchPrincipalsWithPermittedObjectsRequest(
			string service,
			List<Object> objects,
			List<Portal.DataModel.Cerberus.PrincipalType> types,
			int take,
			int skip,
			bool ignoreDeletedPrincipals = false)
		{
			Service = service;
			Objects = objects;
			PrincipalTypes = types;
			IgnoreDeletedPrincipals = ignoreDeletedPrincipals;
			Take = take;
			Skip = skip;
		}

		[Newtonsoft.Json.JsonIgnore]
		public string Service { get; }

		public List<Object> Objects { get; }

		[Newtonsoft.Json.JsonIgnore]
		public bool IgnoreDeletedPrincipals { get; set; }

		[Newtonsoft.Json.JsonIgnore]
		public List<Portal.DataModel.Cerberus.PrincipalType> PrincipalTypes { get; }

		[Newtonsoft.Json.JsonIgnore]
		public int Take { get; }

		[Newtonsoft.Json.JsonIgnore]
		public int Skip { get; }

		/// <summary>
		/// A single object is wrapped in a one-item set so that both overloads feed the builder the
		/// same way.
		/// </summary>
		public static SearchPrincipalsWithPermittedObjectsRequestBuilder Create(string service, Object @object)
			=> new SearchPrincipalsWithPermittedObjectsRequestBuilder(service, new HashSet<Object> { @object });

		/// <summary>
		/// Duplicates, judged by Object's Equals and GetHashCode, collapse here; a null sequence
		/// throws ArgumentNullException.
		/// </summary>
		public static SearchPrincipalsWithPermittedObjectsRequestBuilder Create(string service, IEnumerable<Object> objects)
			=> new SearchPrincipalsWithPermittedObjectsRequestBuilder(service, new HashSet<Object>(objects));
	}

	public class SearchPrincipalsWithPermittedObjectsRequestBuilder
	{
		readonly string service;
		readonly HashSet<Object> objects;
		private readonly HashSet<Portal.DataModel.Cerberus.PrincipalType> principalTypes = new HashSet<Portal.DataModel.Cerberus.PrincipalType>();
		bool ignoreDeletedPrincipals;
		int take;
		int skip;

		internal SearchPrincipalsWithPermittedObjectsRequestBuilder(
			string service,
			HashSet<Object> objects)
		{
			this.service = service;
			this.objects = objects;
			take = 100;
			skip = 0;
		}

		public SearchPrincipalsWithPermittedObjectsRequestBuilder WithPrincipalType(
			Portal.DataModel.Cerberus.PrincipalType type)
		{
			// Types accumulate across calls rather than replacing earlier ones; adding the same
			// type twice keeps one.
			principalTypes.Add(type);

			return this;
		}

		public SearchPrincipalsWithPermittedObjectsRequestBuilder WithPrincipalType(
			IEnumerable<Portal.DataModel.Cerberus.PrincipalType> types)
		{
			foreach (var type in types)
				principalTypes.Add(type);

			return this;
		}

		public SearchPrincipalsWithPermittedObjectsRequestBuilder WithIgnoreDeletedPrincipals()
		{
			ignoreDeletedPrincipals = true;
			return this;
		}

		public SearchPrincipalsWithPermittedObjectsRequestBuilder WithPagination(int take, int skip = 0)
		{
			this.take = take;
			this.skip = skip;
			return this;
		}

		/// <summary>
		/// List order follows hash-set enumeration, which need not match the order in which objects
		/// or types were given. With no types added, the list is empty, not null.
		/// </summary>
		public SearchPrincipalsWithPermittedObjectsRequest Build() =>
			new SearchPrincipalsWithPermittedObjectsRequest(
				service,
				new List<Object>(objects),
				new List<Portal.DataModel.Cerberus.PrincipalType>(principalTypes),
				take,
				skip,
			    ignoreDeletedPrincipals);
	}
}
