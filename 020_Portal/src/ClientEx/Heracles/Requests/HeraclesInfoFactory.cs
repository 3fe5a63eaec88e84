/*
 * Turns Heracles calls into ClusterClient requests. Each request is a JSON POST built without a
 * session id, through a RequestBuilderFactory that holds the auth provider passed to the
 * constructor. CheckStatus sends the whole CertificatesRequest as the body, with userId and
 * withForceUpdate in the query. GetBill posts only the bill object, to a path that contains the
 * bill's id.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Heracles.Requests;
using Portal.Common;
using Portal.DataModel.Heracles.Requests;

namespace Portal.ClientEx.Heracles.Requests
{
    internal class HeraclesInfoFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public HeraclesInfoFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Vostok.Clusterclient.Core.Model.Request CheckStatus(CertificatesRequest certificatesRequest, bool withForceUpdate)
        {
            // The target path is "heracles/v1/certificates/status". The userId is also present in
            // the serialized body, because the whole request object is sent.
            var builder = builderFactory
                              .CreateRequestBuilderWithoutSessionId("POST", HeraclesPaths.CheckStatus)
                              .AppendToQuery("userId", certificatesRequest.userId)
                              .AppendToQuery("withForceUpdate", withForceUpdate)
                              .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                              .SetBody(certificatesRequest);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request GetBill(BillRequest billRequest)
        {
            // For a BillId of 42 the path is "heracles/v1/bills/42/update". BillsPath already ends
            // with a slash, so none is added here.
            var builder = builderFactory
                              .CreateRequestBuilderWithoutSessionId("POST", HeraclesPaths.BillsPath + billRequest.bill.BillId + "/update")
                              .SetHeaderIfNotNullOrEmpty("Content-Type", ContentTypeNames.Json)
                              .SetBody(billRequest.bill);
            return builder.Build();
        }
    }
}
