/*
 * Models payment bills in JSON with kebab-case names. PaymentBillInfo describes one bill with its
 * paid state, recurrent details and priced rows. PaymentBillNewsEnumerationResult is one page of
 * bill news, carrying a timestamp, a more-pages flag and PaymentBillNewsInvoicingBillModel
 * entries. A news entry repeats most bill fields but has no paid state, paid date or recurrent
 * info; instead it adds deletion, department and product fields. Both bill shapes share the row
 * fields of PaymentBillRowInfo.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.PaymentBills;

public class PaymentBillInfo
{
    [JsonProperty("bill-number")]
    public string BillNumber { get; set; }

    [JsonProperty("bill-paid-state")]
    public BillPaidState BillPaidState { get; set; }

    [JsonProperty("recurrent-info")]
    public RecurrentInfo RecurrentInfo { get; set; }

    [JsonProperty("bill-id")]
    public Guid BillId { get; set; }

    [JsonProperty("vendor-id")]
    public Guid VendorId { get; set; }

    [JsonProperty("is-non-repayable")]
    public bool IsNonRepayable { get; set; }

    /// <summary>
    /// Nullable, unlike Date, so a bill can carry no paid date.
    /// </summary>
    [JsonProperty("paid-date")]
    public DateTime? PaidDate { get; set; }

    [JsonProperty("amount")]
    public decimal Amount { get; set; }

    [JsonProperty("product-id")]
    public string ProductId { get; set; }

    [JsonProperty("date")]
    public DateTime Date { get; set; }

    [JsonProperty("bank-requisites-id")]
    public Guid BankRequisitesId { get; set; }

    [JsonProperty("payer-id")]
    public Guid PayerId { get; set; }

    [JsonProperty("source-system")]
    public BillSourceSystemApi SourceSystem { get; set; }

    /// <summary>
    /// No default is set, so a payload without rows leaves this null rather than empty.
    /// </summary>
    [JsonProperty("rows")]
    public PaymentBillRowInfo[] Rows { get; set; }

    [JsonProperty("abonent-id")]
    public Guid? AbonentId { get; set; }
}

public class PaymentBillNewsEnumerationResult
{
    [JsonProperty("next-timestamp")]
    public long NextTimestamp { get; set; }
    
    [JsonProperty("has-more")]
    public bool HasMore { get; set; }
    
    /// <summary>
    /// Starts as an empty array, so a page with no bills is empty, not null. It has no
    /// JsonProperty, so its JSON name follows the serializer's naming rules instead of a kebab-case
    /// name given here.
    /// </summary>
    public PaymentBillNewsInvoicingBillModel[] Bills { get; set; } = Array.Empty<PaymentBillNewsInvoicingBillModel>();
}

public class PaymentBillNewsInvoicingBillModel
{
    [JsonProperty("bill-number")]
    public string BillNumber { get; set; }

    [JsonProperty("bill-id")]
    public Guid BillId { get; set; }

    [JsonProperty("vendor-id")]
    public Guid VendorId { get; set; }

    [JsonProperty("is-non-repayable")]
    public bool IsNonRepayable { get; set; }

    [JsonProperty("amount")]
    public decimal Amount { get; set; }

    [JsonProperty("product-id")]
    public string ProductId { get; set; }

    [JsonProperty("date")]
    public DateTime Date { get; set; }

    [JsonProperty("bank-requisites-id")]
    public Guid BankRequisitesId { get; set; }

    [JsonProperty("payer-id")]
    public Guid PayerId { get; set; }

    [JsonProperty("source-system")]
    public BillSourceSystemApi SourceSystem { get; set; }

    /// <summary>
    /// Nullable here, while PaymentBillInfo.Rows is not marked so.
    /// </summary>
    [JsonProperty("rows")]
    public PaymentBillNewsRowModel[]? Rows { get; set; }

    [JsonProperty("abonent-id")]
    public Guid? AbonentId { get; set; }

    /// <summary>
    /// Only the news entry has this flag; PaymentBillInfo has no such field.
    /// </summary>
    [JsonProperty("is-deleted")]
    public bool IsDeleted { get; set; }

    [JsonProperty("department-code")]
    public string? DepartmentCode { get; set; }

    [JsonProperty("product-code")]
    public string? ProductCode { get; set; }
}

/// <summary>
/// Adds no members, so each news row has exactly the JSON shape of PaymentBillRowInfo.
/// </summary>
public class PaymentBillNewsRowModel: PaymentBillRowInfo
{
}

public class PaymentBillRowInfo
{
    [JsonProperty("service-name")]
    public string ServiceName { get; set; }

    [JsonProperty("service-id")]
    public string ServiceId { get; set; }

    [JsonProperty("unit-price")]
    public decimal UnitPrice { get; set; }

    /// <summary>
    /// Prices, quantity and VAT amounts are plain decimals taken as sent; nothing here ties totals
    /// to unit price, quantity or rate.
    /// </summary>
    [JsonProperty("total-price")]
    public decimal TotalPrice { get; set; }

    [JsonProperty("quantity")]
    public decimal Quantity { get; set; }

    /// <summary>
    /// Процент НДС
    /// </summary>
    [JsonProperty("vat-rate")]
    public decimal VatRate { get; set; }

    [JsonProperty("total-vat")]
    public decimal TotalVat { get; set; }

    [JsonProperty("unit-price-without-vat")]
    public decimal UnitPriceWithoutVat { get; set; }

    [JsonProperty("total-price-without-vat")]
    public decimal TotalPriceWithoutVat { get; set; }
}

/// <summary>
/// The deal id may be null, and the chain bill id array has no default, so it is null when absent.
/// </summary>
public class RecurrentInfo
{
    [JsonProperty("recurrent-deal-id")]
    public Guid? RecurrentDealId { get; set; }

    [JsonProperty("recurrent-type")]
    public RecurrentType RecurrentType { get; set; }

    [JsonProperty("recurrent-chain-bill-ids")]
    public Guid[] RecurrentChainBillIds { get; set; }
}
