using System;
using System.Threading.Tasks;
using Omon.Security.X509;

namespace Portal.Common
{
    public interface IPredictorClient
    {
        Task<OperationResult<AbonentAndUserHolder>> FindUser(byte[] certBytes, TimeSpan? timeout = null);

        Task<OperationResult<AbonentAndUserHolder>> FindUser(X509Certificate cert, TimeSpan? timeout = null);

        Task<OperationResult<Guid>> FindAbon(byte[] certBytes, TimeSpan? timeout = null);

        Task<OperationResult<Guid>> FindAbon(X509Certificate cert, TimeSpan? timeout = null);
    }
}
