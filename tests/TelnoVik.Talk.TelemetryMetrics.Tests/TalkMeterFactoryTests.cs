/*
 * Checks two metric paths. A counter made by ITalkMeterFactory publishes each Add as its own
 * measurement on the meter named TalkMeterFactory.MeterName. A TelemetryCollector sums counters
 * and times scopes per key, naming each metric by its prefix, an underscore and the key from
 * ToKey.
 */
using System.Diagnostics.Metrics;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.TelemetryMetrics.Collectors;

namespace TelnoVik.Talk.TelemetryMetrics.Tests;

public class TalkMeterFactoryTests
{
    [Fact]
    public void Counter_from_factory_is_recorded_on_talk_meter()
    {
        var services = new ServiceCollection();
        new TelemetryMetricsModule().ConfigureDependencies(services);
        using var provider = services.BuildServiceProvider();
        var counter = provider.GetRequiredService<ITalkMeterFactory>().CreateCounter<long>("test_sent_count", "sent");

        var recorded = new List<(string Meter, string Name, long Value)>();
        using var listener = new MeterListener();
        // Only the test's own instrument is enabled, so measurements from other instruments never
        // reach the list.
        listener.InstrumentPublished = (instrument, l) =>
        {
            if (instrument.Name == "test_sent_count")
                l.EnableMeasurementEvents(instrument);
        };
        listener.SetMeasurementEventCallback<long>((instrument, value, _, _) => recorded.Add((instrument.Meter.Name, instrument.Name, value)));
        // The counter already exists, so Start reports it to InstrumentPublished. Adds made before
        // Start would not be recorded.
        listener.Start();

        counter.Add(3);
        counter.Add(4);

        // Two separate entries, 3 and 4, rather than a sum of 7.
        Assert.Equal([(TalkMeterFactory.MeterName, "test_sent_count", 3L), (TalkMeterFactory.MeterName, "test_sent_count", 4L)], recorded);
    }

    private enum TestCounter { Sent }

    private enum TestTimer { Iteration }

    /// <summary>
    /// The prefix "sender" and the keys below form metric names such as sender_sent_count.
    /// </summary>
    private class TestCollector() : TelemetryCollector<TestCounter, TestTimer>("sender")
    {
        protected override string ToKey(TestCounter counter) => "sent_count";

        protected override string ToKey(TestTimer timer) => "iteration_time";
    }

    [Fact]
    public void Collector_sums_counters_and_timers_per_key_under_its_prefix()
    {
        var collector = new TestCollector();
        collector.Add(TestCounter.Sent, 2);
        collector.Add(TestCounter.Sent, 5);
        // The timer covers the using scope, and disposing it ends the measurement.
        using (collector.Measure(TestTimer.Iteration))
            Thread.Sleep(20);

        var metrics = collector.ToMetrics().ToDictionary(m => m.Name);

        // 2 plus 5 gives 7. The timer is expected to be at least 20, matching the 20 ms sleep
        // inside the measured scope.
        Assert.Equal(7, metrics["sender_sent_count"].Value);
        Assert.Equal(TelemetryMetricType.Counter, metrics["sender_sent_count"].Type);
        Assert.Equal(TelemetryMetricType.Timer, metrics["sender_iteration_time"].Type);
        Assert.True(metrics["sender_iteration_time"].Value >= 20);
    }
}
