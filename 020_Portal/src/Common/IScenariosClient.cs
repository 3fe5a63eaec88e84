using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Portal.Requisites;

namespace Portal.Common
{
    public interface IScenariosClient
    {
        Task<OperationResult> RegisterLoginCertAsync(X509Certificate2 cert, Guid userId, TimeSpan? timeout = null);

        Task<OperationResult> AppendToUserFieldAsync(AppendToUserFieldRequest request, TimeSpan? timeout = null);
    }
}
