/*
 * Defines the lifecycle states of a federation and the reasons a status can change. Both enums
 * start at 1, so an unset value (0) matches no member.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Federations.Entities
{
    public enum FederationStatus
    {
        New = 1,
        AwaitingConfirmation = 2,
        Rejected = 3,
        Active = 4,
        Suspended = 5,
        Terminated = 6,
        Withdrawn = 7
    }

    public enum FederationStatusChangeReason
    {
        FederationApiError = 1,
        SubscriptionExpired = 2,
        FederationDomainSuspendedFeature = 3,
        TariffsWithoutAccess = 4
    }
}
