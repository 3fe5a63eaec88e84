/*
 * Supplies proxy settings for outgoing requests, either for a given host or in general.
 */
using System.Threading.Tasks;

namespace TelnoVik.Talk.WebProxy.Services
{
    using WebProxy = System.Net.WebProxy;

    public interface IWebProxyService
    {
        Task<WebProxy?> Get(string host);
        WebProxy? Get();
    }
}
