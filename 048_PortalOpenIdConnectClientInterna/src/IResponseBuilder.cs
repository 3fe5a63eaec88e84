/*
 * Turns response Content into an object of the requested type.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal interface IResponseBuilder
	{
		TResponse BuildResponse<TResponse>(Content content);
	}
}
