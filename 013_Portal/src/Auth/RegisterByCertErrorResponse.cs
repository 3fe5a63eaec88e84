/*
 * Extends ErrorResponse with a nullable X509 chain status flags field for certificate registration
 * errors.
 */
using System.Security.Cryptography.X509Certificates;
using Portal.Common;

namespace Portal.Auth
{
    public class RegisterByCertErrorResponse : ErrorResponse
    {
        public X509ChainStatusFlags? AggregateChainStatus;
    }
}
