/*
 * Creates every Talk instrument on a single Meter named MeterName, which the host's IMeterFactory
 * makes once in the constructor. Each method forwards to the Meter method of the same kind. The
 * interface takes the description before the unit, while Meter takes the unit first, so each call
 * swaps the two.
 */
using System.Diagnostics.Metrics;

namespace TelnoVik.Talk.TelemetryMetrics;

/// <summary>
/// All Talk instruments live on one meter, the one OpenTelemetryMetricsModule exports.
/// </summary>
public class TalkMeterFactory : ITalkMeterFactory
{
    /// <summary>
    /// The same name is given to AddMeter in OpenTelemetryMetricsModule; if the two differ, nothing
    /// created here is exported.
    /// </summary>
    public const string MeterName = "TelnoVik.Talk";

    public TalkMeterFactory(IMeterFactory meterFactory)
    {
        _meter = meterFactory.Create(MeterName);
    }

    /// <summary>
    /// The arguments are deliberately passed as (unit, description), because that is Meter's order.
    /// Named calls such as CreateHistogram(name, unit: "ms") therefore still land on the right
    /// parameter.
    /// </summary>
    public Counter<T> CreateCounter<T>(string name, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateCounter<T>(name, unit, description);

    public Histogram<T> CreateHistogram<T>(string name, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateHistogram<T>(name, unit, description);

    public Gauge<T> CreateGauge<T>(string name, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateGauge<T>(name, unit, description);

    public ObservableGauge<T> CreateObservableGauge<T>(string name, Func<T> observeValue, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateObservableGauge(name, observeValue, unit, description);

    public ObservableGauge<T> CreateObservableGauge<T>(string name, Func<Measurement<T>> observeValue, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateObservableGauge(name, observeValue, unit, description);

    public ObservableGauge<T> CreateObservableGauge<T>(string name, Func<IEnumerable<Measurement<T>>> observeValues, string? description = null, string? unit = null) where T : struct =>
        _meter.CreateObservableGauge(name, observeValues, unit, description);

    private readonly Meter _meter;
}
