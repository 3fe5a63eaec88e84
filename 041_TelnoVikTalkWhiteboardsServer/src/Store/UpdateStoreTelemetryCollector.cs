/*
 * Maps each update-store counter and timer to the metric key reported under the "update_store"
 * collector name. Any enum value without a case here throws ArgumentOutOfRangeException, so a new
 * counter or timer needs a mapping before it is recorded.
 */
using TelnoVik.Talk.TelemetryMetrics.Collectors;

namespace TelnoVik.Talk.Whiteboards.Server.Store;

internal class UpdateStoreTelemetryCollector() : TelemetryCollector<WhiteboardUpdateStoreCounter, WhiteboardUpdateStoreTimer>("update_store")
{
    /// <summary>
    /// Counter keys are snake case with a "_count" suffix, for example AppliedPackages becomes
    /// "applied_packages_count". ErrorsCount already ends in count and becomes "errors_count".
    /// </summary>
    protected override string ToKey(WhiteboardUpdateStoreCounter counter) =>
        counter switch
        {
            WhiteboardUpdateStoreCounter.AppliedPackages        => "applied_packages_count",
            WhiteboardUpdateStoreCounter.ErrorsCount            => "errors_count",
            WhiteboardUpdateStoreCounter.AppliedModifications   => "applied_modifications_count",
            WhiteboardUpdateStoreCounter.InsertedElements       => "inserted_elements_count",
            WhiteboardUpdateStoreCounter.UpdatedProperties      => "updated_properties_count",
            _                                                   => throw new ArgumentOutOfRangeException(nameof(counter), counter, null),
        };

    /// <summary>
    /// MergeTime maps to "merge_packages_time". Apply timings are split into total, database and
    /// cache keys, and the database and cache times are nested inside the total.
    /// </summary>
    protected override string ToKey(WhiteboardUpdateStoreTimer timer) =>
        timer switch
        {
            WhiteboardUpdateStoreTimer.IterationTime                => "iteration_time",
            WhiteboardUpdateStoreTimer.MergeTime                    => "merge_packages_time",
            WhiteboardUpdateStoreTimer.ApplyModificationsTotalTime  => "apply_modifications_total_time",
            WhiteboardUpdateStoreTimer.ApplyModificationsIntoDbTime => "apply_modifications_db_time",
            WhiteboardUpdateStoreTimer.ApplyModificationsIntoCacheTime => "apply_modifications_cache_time",
            _ => throw new ArgumentOutOfRangeException(nameof(timer), timer, null),
        };
}
