/*
 * Times an operation from construction to Dispose. It logs the given template, with the elapsed
 * milliseconds appended as {Elapsed}, only when the run took longer than the threshold.
 */
using System;
using System.Diagnostics;

using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.Common.Logs.Log
{
    public class OperationDurationLogger : IDisposable
    {
        public OperationDurationLogger(ILogger logger, TimeSpan durationBorder, string logMessageTemplate, params object[] logMessageParameters)
        {
            _logger = logger;
            _logMessageTemplate = logMessageTemplate;
            _logMessageParameters = logMessageParameters;
            _durationBorder = durationBorder;
            _stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            // The comparison is strict: with a 500 ms border, 500 ms logs nothing, while 730 ms
            // logs the message with 730 added after the caller's parameters.
            if (_stopwatch.ElapsedMilliseconds > _durationBorder.TotalMilliseconds)
                _logger.LogInformation(_logMessageTemplate + ". Время выполнения {Elapsed} ms",
                                       [.. _logMessageParameters, _stopwatch.ElapsedMilliseconds]);
        }

        private readonly ILogger _logger;
        private readonly string _logMessageTemplate;
        private readonly object[] _logMessageParameters;
        private readonly TimeSpan _durationBorder;
        private readonly Stopwatch _stopwatch;
    }
}
