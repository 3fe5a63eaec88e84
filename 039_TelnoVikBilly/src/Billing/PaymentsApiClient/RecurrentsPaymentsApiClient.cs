/*
 * Client for recurrent payment operations. Each call maps to a fixed relative path under
 * payments/recurrents/v0, and the base class does the sending, logging and parsing. Calls that
 * return data use GET or the typed POST and come back with a deserialized response. The cancel and
 * mark calls use the untyped POST and report only the status. No call here passes extra headers.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using TelnoVik.Billy.Billing.PaymentsApi.Recurrents;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient;

public class RecurrentsPaymentsApiClient : PaymentsApiClientBase, IRecurrentsPaymentsApiClient
{
    /// <summary>
    /// Forwards every dependency to the base. log and exceptionFunc stay optional.
    /// </summary>
    public RecurrentsPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory,
                                       ISerializer2 serializer,
                                       ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        : base(networkCommandFactory, serializer, log, exceptionFunc)
    {
    }

    public async Task<PaymentsApiResult<CreateRecurrentPaymentLinkResponse>> CreateParentAsync(CreateRecurrentPaymentLinkRequest request)
    {
        return await this.SendPostRequestAsync<CreateRecurrentPaymentLinkResponse, CreateRecurrentPaymentLinkRequest>(
                             "payments/recurrents/v0/create-parent", request)
                         .ConfigureAwait(false);
    }

    public async Task<PaymentsApiResult<ChargeRecurrentResponse>> ChargeChildAsync(ChargeRecurrentRequest request)
    {
        return await this.SendPostRequestAsync<ChargeRecurrentResponse, ChargeRecurrentRequest>(
                             "payments/recurrents/v0/charge-child", request)
                         .ConfigureAwait(false);
    }

    public async Task<PaymentsApiResult<RecurrentInfoResponse>> GetRecurrentDealInfoAsync(Guid recurrentDealId)
    {
        // The Guid is written by its default ToString, the hyphenated 32-digit form, and it is the
        // only query parameter.
        return await this.SendGetRequestAsync<RecurrentInfoResponse>($"payments/recurrents/v0/recurrent-deal-info?recurrentDealId={recurrentDealId}")
                         .ConfigureAwait(false);
    }

    public async Task<PaymentsApiResult> CancelAsync(CancelRequest cancelRequest)
    {
        // Only the URL and body are passed, and the typed overload's result type cannot be
        // inferred from them. Type inference therefore picks the untyped POST, and the result
        // carries only a status.
        return await this.SendPostRequestAsync("payments/recurrents/v0/cancel", cancelRequest)
                         .ConfigureAwait(false);
    }

    public async Task<PaymentsApiResult> MarkRecurrentAsync(MarkRecurrentRequest markRecurrentRequest)
    {
        // Posts to the mark-as-planned path. As with CancelAsync, only the status comes back.
        return await this.SendPostRequestAsync("payments/recurrents/v0/mark-as-planned", markRecurrentRequest)
                   .ConfigureAwait(false);
    }
    public async Task<PaymentsApiResult<RecurrentPageLinkResponse>> CreateRecurrentLinkAsync(RecurrentPageRequest pageRequest)
    {
        return await this.SendPostRequestAsync<RecurrentPageLinkResponse, RecurrentPageRequest>("payments/recurrents/v0/recurrent-page-link", pageRequest)
                         .ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the same response type as CreateRecurrentLinkAsync but sends a different request
    /// body to a different path.
    /// </summary>
    public async Task<PaymentsApiResult<RecurrentPageLinkResponse>> CreateRecurrentLinkByAbonentAsync(RecurrentPageByAbonentRequest pageRequest)
    {
        return await this.SendPostRequestAsync<RecurrentPageLinkResponse, RecurrentPageByAbonentRequest>("payments/recurrents/v0/recurrent-page-by-abonent", pageRequest)
                         .ConfigureAwait(false);
    }

}
