/*
 * Role search by name prefix, built through Create and a builder whose only option is paging. The
 * builder defaults to 20 items from 0, fewer than the 100 used by the other builders here.
 */
namespace Portal.DataModel.CerberusV2
{
	public class SearchRolesByPrefixRequest : Portal.DataModel.Cerberus.ServiceNameRequest, IPaginationRequest
	{
		internal SearchRolesByPrefixRequest(
			string service,
			string prefix,
			int take,
			int skip)
		{
			Service = service;
			Prefix = prefix;
			Take = take;
			Skip = skip;
		}

		/// <summary>
		/// None of the four properties declared here carries JsonIgnore.
		/// </summary>
		public string Service { get; }

		public string Prefix { get; }

		public int Take { get; }

		public int Skip { get; }

		public static SearchRolesByPrefixRequestBuilder Create(string service, string prefix)
			=> new SearchRolesByPrefixRequestBuilder(service, prefix);
	}

	public class SearchRolesByPrefixRequestBuilder
	{
		readonly string service;
		readonly string prefix;
		int skip;
		int take;

		internal SearchRolesByPrefixRequestBuilder(
			string service,
			string prefix)
		{
			this.service = service;
			this.prefix = prefix;
			skip = 0;
			take = 20;
		}

		/// <summary>
		/// Replaces both values; omitting skip resets it to 0.
		/// </summary>
		public SearchRolesByPrefixRequestBuilder WithPagination(int take, int skip = 0)
		{
			this.take = take;
			this.skip = skip;
			return this;
		}

		public SearchRolesByPrefixRequest Build() =>
			new SearchRolesByPrefixRequest(
				service,
				prefix,
				take,
				skip);
	}
}
