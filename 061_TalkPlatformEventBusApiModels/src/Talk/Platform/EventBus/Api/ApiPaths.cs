/*
 * Relative route segments for the event and state endpoints, plus a subscription-id placeholder.
 */
namespace Talk.Platform.EventBus.Api
{
    public static class ApiPaths
    {
        public const string Event = "v1/event";

        public const string State = "v1/state";
    }

    public static class Placeholders
    {
        public const string SubscriptionId = "<subscriptionId>";
    }
}
