/*
 * Four availability levels for a bill, Unavailable through AlwaysEnabled, with wire strings and
 * Russian labels. No converter is attached to the type, so whether these strings appear in JSON
 * depends on the serializer settings.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public enum AvailabilityStatus
    {
        [EnumMember(Value = "unavailable")]
        [Description("Недоступно для счета")]
        Unavailable = 1,

        [EnumMember(Value = "disabled")]
        [Description("Отключено для счета")]
        Disabled = 2,

        [EnumMember(Value = "enabled")]
        [Description("Подключено для счета")]
        Enabled = 3,

        [EnumMember(Value = "always-enabled")]
        [Description("Всегда включено по счету")]
        AlwaysEnabled = 4,
    }
}
