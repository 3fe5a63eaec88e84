/*
 * Outcome codes for a recurrent charge. The attached StringEnumConverter writes them to JSON as
 * their EnumMember strings rather than as numbers.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.Recurrents
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RecurrentChargeResultStatus
    {
        [EnumMember(Value = "success")]
        [Description("Успешно оплачено")]
        Success = 1,

        [EnumMember(Value = "failure")]
        [Description("Неизвестная ошибка")]
        Failure = 2,

        [EnumMember(Value = "unsupported")]
        [Description("Запрос не поддерживается")]
        Unsupported = 3,

        [EnumMember(Value = "invalid-recurrent-deal")]
        [Description("По сделке невозможно совершить рекуррентную оплату")]
        InvalidRecurrentDeal = 4,

        /// <summary>
        /// From here down no member has a Description, only a wire string.
        /// </summary>
        [EnumMember(Value = "already-charged")]
        AlreadyCharged = 5,

        [EnumMember(Value = "bill-is-paid")]
        BillIsPaid = 6,

        [EnumMember(Value = "bill-not-found")]
        BillNotFound = 7,

        [EnumMember(Value = "invalid-recurrent-bill")]
        InvalidRecurrentBill = 8,

        [EnumMember(Value = "invalid-recurrent-chain")]
        InvalidRecurrentChain = 9,

        /// <summary>
        /// The wire string is aggregator-failure, not the member name. Renaming the member keeps
        /// the JSON as it is, but editing the string changes what clients read and send.
        /// </summary>
        [EnumMember(Value = "aggregator-failure")]
        AggregatorError = 10,

        [EnumMember(Value = "insufficient-fund")]
        InsufficientFund = 11,
    }
}
