/*
 * Turns error response Content into an object of the requested error type.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal interface IServiceErrorBuilder
	{
		TError BuildError<TError>(Content content);
	}
}
