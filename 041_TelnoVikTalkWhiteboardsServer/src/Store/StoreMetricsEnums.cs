/*
 * Two enums supply keys for the update store's metrics, one for counts and one for durations, and
 * they cover both the in-memory applier and the apply saga.
 */
using TelnoVik.Talk.TelemetryMetrics.Counters;
using TelnoVik.Talk.TelemetryMetrics.Timers;

namespace TelnoVik.Talk.Whiteboards.Server.Store;

internal enum WhiteboardUpdateStoreCounter
{
    // applier in-memory
    AppliedPackages,

    ErrorsCount,

    // apply saga
    AppliedModifications,

    InsertedElements,
    UpdatedProperties,
}

internal enum WhiteboardUpdateStoreTimer
{
    IterationTime,

    MergeTime,

    // applier in-memory
    ApplyModificationsTotalTime,

    // apply saga
    ApplyModificationsIntoDbTime,
    ApplyModificationsIntoCacheTime,
}
