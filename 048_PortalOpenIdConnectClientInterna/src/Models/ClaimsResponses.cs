using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Portal.OpenIdConnect.Client.Internal
{
	public class IntrospectionResponse
	{
		public IntrospectionResponse(IEnumerable<Claim> claims)
		{
			Claims = claims.ToList();
		}

		public IReadOnlyList<Claim> Claims { get; }
	}

	public class UserInfoResponse
	{
		public UserInfoResponse(IEnumerable<Claim> claims)
		{
			Claims = claims.ToList();
		}

		public IReadOnlyList<Claim> Claims { get; }
	}

	/// <summary>
	/// Error type for calls whose error body is not read.
	/// </summary>
	public class EmptyError
	{
	}
}
