/*
 * Carries a feed of bill payments that reads as XML under bills-news or as JSON. Each bill lists
 * its payments, and dates are kept as long tick values.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.PaymentNews;

[XmlRoot("bills-news")]
public class BillyPaymentBillsApiModel
{
    /// <summary>
    /// With XmlElement on an array, each bill is written as a repeated bills element straight under
    /// the root, with no wrapping list element; Payments is laid out the same way.
    /// </summary>
    [JsonProperty("bills")]
    [XmlElement("bills")]
    public BillyPaymentBill[] Bills { get; set; }
}

public class BillyPaymentBill
{
    [JsonProperty("bill-number")]
    [XmlElement("bill-number")]
    public string BillNumber { get; set; }

    [JsonProperty("bill-id")]
    [XmlElement("bill-id")]
    public Guid BillId { get; set; }

    [JsonProperty("bill-date-ticks")]
    [XmlElement("bill-date-ticks")]
    public long BillDateTicks { get; set; }

    [JsonProperty("total-payments-sum")]
    [XmlElement("total-payments-sum")]
    public decimal TotalPaymentSum { get; set; }

    [JsonProperty("payments")]
    [XmlElement("payments")]
    public BillyPayment[] Payments { get; set; }

    [JsonProperty("timestamp")]
    [XmlElement("timestamp")]
    public long Timestamp { get; set; }
}

public class BillyPayment
{
    [JsonProperty("number")]
    [XmlElement("number")]
    public string Number { get; set; }

    [JsonProperty("sum")]
    [XmlElement("sum")]
    public decimal Sum { get; set; }

    /// <summary>
    /// Both payment dates are nullable, so a payment may lack either one; the bill's own date is
    /// not nullable.
    /// </summary>
    [JsonProperty("document-date-ticks")]
    [XmlElement("document-date-ticks")]
    public long? DocumentDateTicks { get; set; }

    [JsonProperty("operation-date-ticks")]
    [XmlElement("operation-date-ticks")]
    public long? OperationDateTicks { get; set; }
}
