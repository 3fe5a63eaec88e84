/*
 * Declares an internal awaitable delay for a given duration that can be cancelled through an
 * optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Portal.ClientEx.Common.Caching {
	internal interface IDelayProvider {
		Task Delay(System.TimeSpan duration, CancellationToken cancellationToken = default);
	}
}
