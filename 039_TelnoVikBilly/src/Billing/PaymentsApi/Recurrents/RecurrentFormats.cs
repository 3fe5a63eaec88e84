using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Recurrents;

public class CancelRequest
{
    [Required]
    [JsonProperty("recurrent-deal-id")]
    public Guid RecurrentDealId { get; set; }
}

public class RecurrentInfoRequest
{
    /// <summary>
    /// No JSON name or Required here, so an omitted id binds as Guid.Empty.
    /// </summary>
    public Guid RecurrentDealId { get; set; }
}

public class RecurrentInfoResponse
{
    public DateTime? NextChargeDate { get; set; }
    public DateTime? TariffEndDate { get; set; }
    public bool IsDealActive { get; set; }
    public string CardNumberMask { get; set; }
}

/// <summary>
/// Модель для ответа на запрос по списанию средств по рекуррентной сделке
/// </summary>
public class ChargeRecurrentResponse
{
    [Required] [JsonProperty("recurrent-deal-id")]
    public Guid RecurrentDealId { get; set; }

    [Required] [JsonProperty("charge-result")]
    public RecurrentChargeResultStatus ChargeResult { get; set; }
}

/// <summary>
/// Модель для запроса на списания средств по рекуррентной сделке
/// </summary>
public class ChargeRecurrentRequest
{
    /// <summary>
    /// Nullable, so a charge can be requested by bill alone with no deal id.
    /// </summary>
    [JsonProperty("recurrent-deal-id")]
    public Guid? RecurrentDealId { get; set; }

    [Required]
    [JsonProperty("bill-id")]
    public Guid BillId { get; set; }

    /// <summary>
    /// Nullable switch; when left null it is serialized as JSON null rather than false.
    /// </summary>
    [JsonProperty("test-charge-error")]
    public bool? TestChargeError { get; set; }
}

/// <summary>
/// модель для запроса на создание ссылки для совершения рекуррентного платежа
/// </summary>
public class CreateRecurrentPaymentLinkRequest
{
    /// <summary>
    /// для привязки карты - идентификатор счета для проведения рекурентной сделки
    /// </summary>
    [Required]
    [JsonProperty("bill-id")]
    public Guid BillId { get; set; }

    /// <summary>
    /// Урл для возварта пользователя при успешном сценарии оплаты
    /// </summary>
    [Required]
    [Url]
    [JsonProperty("success-return-url")]
    public string SuccessReturnUrl { get; set; }

    /// <summary>
    /// Урл для возварта пользователя при неудачном сценарии оплаты
    /// </summary>
    [Required]
    [Url]
    [JsonProperty("fail-return-url")]
    public string FailReturnUrl { get; set; }

    /// <summary>
    /// Идентификатор пользовательского документа. Используется для обучения распознаванию приходящих платежей с карт
    /// </summary>
    [JsonProperty("document-user-id")]
    public Guid? DocumentUserId { get; set; }
}

/// <summary>
/// Ties an existing recurrent deal to a bill; both ids are required.
/// </summary>
public class MarkRecurrentRequest
{
    [Required]
    [JsonProperty("recurrent-deal-id")]
    public Guid RecurrentDealId { get; set; }

    [Required]
    [JsonProperty("bill-id")]
    public Guid BillId { get; set; }
}

/// <summary>
/// модель для ответа на запрос ссылки для совершения рекуррентного платежа
/// </summary>
public class CreateRecurrentPaymentLinkResponse
{
    /// <summary>
    /// Url validation demands an absolute http, https or ftp address.
    /// </summary>
    [Required]
    [Url]
    [JsonProperty("payment-page-uri")]
    public string PaymentPageUri { get; set; }
}

/// <summary>
/// модель для получения ссылки на страницу управления рекуррентными платежами для конкретного плательщика
/// </summary>
public class RecurrentPageRequest
{
    /// <summary>
    /// Массив ожидаемых идентификаторов счетов, которые должны попасть на страницу рекуррентов
    /// </summary>
    [Required] [JsonProperty("bill-ids")]
    public Guid[] BillIds { get; set; }
}
/// <summary>
/// Response with the link to the recurrent payments management page.
/// </summary>
public class RecurrentPageLinkResponse
{
    [Required]
    [Url]
    [JsonProperty("recurrent-page-uri")]
    public string PageUri { get; set; }
}

/// <summary>
/// Same page as RecurrentPageRequest, but chosen by payer id instead of a list of bills.
/// </summary>
public class RecurrentPageByAbonentRequest
{
    [Required]
    [JsonProperty("abonent-id")]
    public Guid AbonentId { get; set; }
}
