/*
 * Turns an error response body into the requested error type, returning default without reading
 * the body for EmptyError.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal class ServiceErrorBuilder : IServiceErrorBuilder
	{
		private readonly IdentityDeserializer deserializer = IdentityDeserializer.Instance;

		public TError BuildError<TError>(Content content)
		{
			if (typeof(TError) == typeof(EmptyError))
			{
				return default;
			}

			return deserializer.Deserialize<TError>(content.ToString());
		}
	}
}
