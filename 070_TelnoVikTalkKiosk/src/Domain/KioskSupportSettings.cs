/*
 * Whether support requests are enabled, with an optional description text.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public record KioskSupportSettings
    {
        /// <summary>
        /// Omitting the flag gives false, not null; passing null explicitly stores null.
        /// </summary>
        public KioskSupportSettings(bool? supportRequestEnabled = false, string? description = null)
        {
            SupportRequestEnabled = supportRequestEnabled;
            Description = description;
        }

        public bool? SupportRequestEnabled { get; init; }

        public string? Description { get; init; }
    }
}
