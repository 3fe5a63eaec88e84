/*
 * Contract for building address-service requests: each method maps one request model, or a bare
 * Guid for the aoid lookup, to a Request that the caller sends itself.
 */
using System;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Addresses
{
    internal interface IAddressesRequestsFactory
    {
        Request DecodeByFiasRequest(DecodeByFiasRequest request);

        Request DecodeByAoIdRequest(Guid aoid);

        Request DecodeByFiasPackRequest(DecodeByFiasPackRequest request);

        Request SuggestByFiasRequest(DataModel.SuggestByFiasRequest request);

        Request CountriesRequest(CountriesRequest request);

        Request VerificationRequest(VerificationRequest request);

        Request VerificationPackRequest(VerificationPackRequest request);

        Request ResolveRequest(ResolveRequest request);

        Request ResolvePackRequest(ResolvePackRequest request);
    }
}
