/*
 * Declares an asynchronous certificate info lookup, with an optional flag to force an update, and
 * a bill call whose result carries no payload.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Heracles.Requests;
using Portal.DataModel.Heracles.Responses;

namespace Portal.ClientEx.Heracles {
	public interface IHeraclesClient {
		Task<OperationResult<CertificatesInfoResponse>> GetCertificatesInfoAsync(CertificatesRequest certificatesRequest, TimeSpan? timeout = null, bool withForceUpdate = false);
		Task<OperationResult> GetBillAsync(BillRequest billRequest, TimeSpan? timeout = null);
	}
}
