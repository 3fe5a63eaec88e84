/*
 * Declares asynchronous address calls for country lookup, suggestions, verification, decoding and
 * resolving. Several operations come in a single form and a Pack form, where the Pack form takes a
 * pack request and returns an array of the same result type. Unlike the Cerberus clients, these
 * calls take only an optional timeout and no session id.
 */
using System;
using System.Threading.Tasks;
using Portal.Addresses;
using Portal.Common;
using Portal.DataModel;

namespace Portal.ClientEx.Addresses {
	public interface IAddressesCilent {
		Task<OperationResult<Country[]>> GetCountriesAsync(CountriesRequest request, TimeSpan? timeout = null);
		Task<OperationResult<Address[]>> SuggestByFiasAsync(SuggestByFiasRequest request, TimeSpan? timeout = null);
		Task<OperationResult<VerificationResult>> VerifyAsync(VerificationRequest request, TimeSpan? timeout = null);
		Task<OperationResult<VerificationResult[]>> VerifyPackAsync(VerificationPackRequest request, TimeSpan? timeout = null);
		Task<OperationResult<Address>> DecodeByAoIdAsync(Guid aoid, TimeSpan? timeout = null);
		Task<OperationResult<Address>> DecodeByFiasAsync(DecodeByFiasRequest request, TimeSpan? timeout = null);
		Task<OperationResult<Address[]>> DecodeByFiasPackAsync(DecodeByFiasPackRequest request, TimeSpan? timeout = null);
		Task<OperationResult<ResolveResult>> ResolveAsync(ResolveRequest request, TimeSpan? timeout = null);
		Task<OperationResult<ResolveResult[]>> ResolvePackAsync(ResolvePackRequest request, TimeSpan? timeout = null);
	}
}
