/*
 * Screen settings: whether screen sharing uses a second screen, whether the embedded controller is
 * on, and which screen it uses.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public record KioskScreensSettings
    {
        public KioskScreensSettings(bool? useSecondScreenForScreenShare, bool? embeddedControllerEnabled, KioskDevice embeddedControllerScreen)
        {
            UseSecondScreenForScreenShare = useSecondScreenForScreenShare;
            EmbeddedControllerEnabled = embeddedControllerEnabled;
            EmbeddedControllerScreen = embeddedControllerScreen;
        }

        public bool? UseSecondScreenForScreenShare { get; init; }

        public bool? EmbeddedControllerEnabled { get; init; }

        /// <summary>
        /// The private setter, unlike the init-only flags, means a with-expression outside the
        /// record can change the flags but not this device.
        /// </summary>
        public KioskDevice EmbeddedControllerScreen { get; private set; }
    }
}
