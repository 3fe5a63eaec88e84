/*
 * Describes web bill data: payment recipients and vendor details, the form that creates a bill and
 * the info returned about it, the form that opens an online payment session, the bill's page links
 * and its payment methods. The form and info classes carry both XmlElement and JsonProperty names,
 * so one object can be read from an XML or a JSON body. Their DataAnnotations attributes are
 * checked when the model is validated.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    /// <summary>
    /// Получатель платежа
    /// </summary>
    public record Recipient(string Inn, string Kpp, string Name, string TariffName);

    /// <summary>
    /// Positional record, so comparing two lists compares the array reference and the notification
    /// text, not the array contents.
    /// </summary>
    public record RecipientList(Recipient[] Recipients, string Notification);

    /// <summary>
    /// Has no serializer attributes, so its names follow the serializer defaults.
    /// </summary>
    public class Vendor
    {
        public string Name { get; set; }
        public string Inn { get; set; }
        public string Kpp { get; set; }
        public string Address { get; set; }
    }

    /// <summary>
    /// Параметры создания счета, напрямую соответствующие элементам вложенного XML
    /// </summary>
    [XmlRoot("web-bill")]
    public class WebBillForm
    {
        /// <summary>
        /// Идентификатор счета
        /// </summary>
        [XmlElement("bill-id")]
        [JsonProperty("bill-id")]
        [System.ComponentModel.DataAnnotations.Required]
        public Guid BillId { get; set; }

        /// <summary>
        /// Почта плательщика
        /// </summary>
        [XmlElement("email")]
        [JsonProperty("email")]
        [System.ComponentModel.DataAnnotations.EmailAddress]
        public string Email { get; set; }

        /// <summary>
        /// StringLength allows 1 to 30 characters; a null tag passes, since the attribute checks
        /// only non-null strings.
        /// </summary>
        [XmlElement("visit-tag")]
        [JsonProperty("visit-tag")]
        [System.ComponentModel.DataAnnotations.StringLength(maximumLength: 30, MinimumLength = 1)]
        public string VisitTag { get; set; }

        [XmlElement("success-return-url")]
        [JsonProperty("success-return-url")]
        [System.ComponentModel.DataAnnotations.Url]
        public string SuccessReturnUrl { get; set; }

        [XmlElement("fail-return-url")]
        [JsonProperty("fail-return-url")]
        [System.ComponentModel.DataAnnotations.Url]
        public string FailReturnUrl { get; set; }
    }

    /// <summary>
    /// Описывает результат создания счета
    /// </summary>
    [XmlRoot("web-bill-info")]
    public class WebBillInfo
    {
        /// <summary>
        /// Идентификатор счета
        /// </summary>
        [JsonProperty("bill-id")]
        [System.ComponentModel.DataAnnotations.Required]
        public Guid BillId { get; set; }

        /// <summary>
        /// Токен доступа к счету
        /// </summary>
        [XmlElement("token")]
        [JsonProperty("token")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Token { get; set; }

        /// <summary>
        /// Почта плательщика
        /// </summary>
        [XmlElement("email")]
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Ссылка для перехода к счету
        /// </summary>
        [XmlElement("url")]
        [JsonProperty("url")]
        [System.ComponentModel.DataAnnotations.Required]
        public string Url { get; set; }

        /// <summary>
        /// Дата счета - для подписи в XML
        /// </summary>
        [XmlElement("date")]
        [JsonProperty("date")]
        [System.ComponentModel.DataAnnotations.Required]
        public DateTime Date { get; set; }

        /// <summary>
        /// Глобальный id платежа
        /// </summary>
        [JsonProperty("id")]
        [System.ComponentModel.DataAnnotations.Required]
        public Guid Id { get; set; }
    }

    /// <summary>
    /// No property here carries a validation attribute, so any field may arrive empty or null.
    /// </summary>
    [XmlRoot("session")]
    public class WebBillOnlinePaymentSessionForm
    {
        /// <summary>
        /// Токен доступа к счету
        /// </summary>
        [XmlElement("token")]
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// Почта плательщика
        /// </summary>
        [XmlElement("email")]
        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// Информация об окружении клиента
        /// </summary>
        [XmlElement("client-environment-info")]
        [JsonProperty("client-environment-info")]
        public TelnoVik.Billy.Billing.PaymentsApi.ClientEnvironment.ClientEnvironmentInfo ClientEnvironmentInfo { get; set; }
    }

    /// <summary>
    /// Страница счёта
    /// </summary>
    public class WebBillUrls
    {
        /// <summary>
        /// Plain strings with no attributes and no URL checks.
        /// </summary>
        public string Url { get; set; }
        public string OnlinePaymentUrl { get; set; }
    }

    /// <summary>
    /// Способ оплаты счета
    /// </summary>
    public class WebBillPaymentMethods
    {
        /// <summary>
        /// Each method is a nested JSON object under its kebab-case key; an absent key leaves the
        /// property null.
        /// </summary>
        [JsonProperty("credit")] public Credit Credit { get; set; }

        [JsonProperty("installment-without-bank")]
        public InstallmentWithoutBank InstallmentWithoutBank { get; set; }
    }

    public class WebBillPaymentMethodsForm
    {
        [JsonProperty("credit")]
        public CreditForm? Credit { get; set; }

        /// <summary>
        /// This form reads the installment method from the key InstallmentWithoutBank, while
        /// WebBillPaymentMethods uses installment-without-bank, so the two classes do not share one
        /// JSON shape.
        /// </summary>
        [JsonProperty("InstallmentWithoutBank")]
        public InstallmentWithoutBankForm? InstallmentWithoutBank { get; set; }
    }
}
