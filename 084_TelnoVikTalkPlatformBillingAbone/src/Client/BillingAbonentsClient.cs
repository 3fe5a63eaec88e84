/*
 * Reads abonent data from the billing abonents service through two API clients built with the same
 * portal API key. The version 1 client searches abonents by billing account, and the version 2
 * client reads an abonent card and its marks. IsCorp chains the two calls: it first finds the
 * abonent for an account and then looks for the corporate mark on that abonent. Each API result is
 * checked with EnsureSuccess or EnsuredValue before its value is read. Response strings are then
 * mapped onto the local AbonentType and InnKpp models.
 */
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Billy.Abonents.AbonentsApiV2.Client;
using TelnoVik.Billy.Abonents.AbonentsApiV2.Client.Base.Dto.Responses.Others;
using TelnoVik.Billy.AbonentsApi.Client;
using TelnoVik.Billy.Billing.AbonentsApi.Models.V1.Forms;

using Vostok.Logging.Abstractions;

using TelnoVik.Talk.Platform.Billing.Abonents.Models;

namespace TelnoVik.Talk.Platform.Billing.Abonents.Client;

public class BillingAbonentsClient : IBillingAbonentsClient
{
    /// <summary>
    /// This is looked up with Contains in the mark list returned for the abonent, so the spelling
    /// must match exactly.
    /// </summary>
    private const string CorpMarkName = "корпоративный";

    private readonly TelnoVik.Billy.AbonentsApi.Client.IAbonentsApiClient _abonentsApiClientV1;
    private readonly TelnoVik.Billy.Abonents.AbonentsApiV2.Client.IAbonentsApiClient _abonentsApiClientV2;

    public BillingAbonentsClient(PortalServiceConfiguration portalServiceConfiguration, ILog log)
    {
        // The Guid constructor throws FormatException if PortalApiKey is not in a GUID format, so
        // the client cannot be constructed with a malformed key.
        var apiKey = new Guid(portalServiceConfiguration.PortalApiKey);
        _abonentsApiClientV1 = TelnoVik.Billy.AbonentsApi.Client.AbonentsApiClientFactory.Instance.CreateInternalClient(apiKey, log);
        _abonentsApiClientV2 = TelnoVik.Billy.Abonents.AbonentsApiV2.Client.AbonentsApiClientFactory.Instance.CreateInternalClient(apiKey, log);
    }

    /// <summary>
    /// The marks lookup is a second, sequential remote call and is made only when the search found
    /// an abonent.
    /// </summary>
    public async Task<bool?> IsCorp(Guid billingAccountId)
    {
        var abonentId = await GetAbonentId(billingAccountId);
        if (abonentId == null)
            return null;

        return await IsCorpByAbonentId(abonentId.Value);
    }

    public async Task<Abonent> GetAbonentById(Guid abonentId)
    {
        var apiResult = await _abonentsApiClientV2.Abonents.GetByIdAsync(abonentId);
        var response = apiResult.EnsuredValue;

        var type = ConvertAbonentType(response.Type);
        var innKpp = ConvertInnKpp(response.NaturalId);

        return new Abonent(response.AbonentId, type, innKpp, response.Name);
    }

    public async Task<Guid?> GetAbonentId(Guid billingAccountId)
    {
        var form = new SearchForm
        {
            AccountId = billingAccountId,
        };

        var result = await _abonentsApiClientV1.SearchAsync(form);
        result.EnsureSuccess();

        // An account with no abonent gives null instead of an error.
        if (result.Value.Length == 0)
            return null;

        return result.Value[0].Id;
    }

    private async Task<bool> IsCorpByAbonentId(Guid billingAbonentId)
    {
        var response = await _abonentsApiClientV2.Marks.GetListAsync(billingAbonentId);
        response.EnsureSuccess();

        return response.Value.Contains(CorpMarkName);
    }

    /// <summary>
    /// Matching is case-sensitive, so "Legal" or any unlisted string maps to Unknown.
    /// </summary>
    private static AbonentType ConvertAbonentType(string type) =>
        type switch
        {
            "person" => AbonentType.Person,
            "legal" => AbonentType.Legal,
            "individual" => AbonentType.Individual,
            _ => AbonentType.Unknown,
        };

    /// <summary>
    /// A null or empty natural id gives no InnKpp.
    /// </summary>
    private static InnKpp? ConvertInnKpp(string? naturalId)
    {
        if (string.IsNullOrEmpty(naturalId))
            return null;

        // For example, "1234-5678" gives Inn "1234" and Kpp "5678", and "1234" gives Inn only.
        // With more than one dash, "a-b-c" gives Inn "a" and Kpp "b".
        var parts = naturalId.Split('-');
        return parts.Length == 1
                   ? new InnKpp(parts[0])
                   : new InnKpp(parts[0], parts[1]);
    }
}
