/*
 * Adds a WriteTo extension that registers an IikoSink at Verbose minimum level with no level
 * switch, so the sink receives every event the logger passes on.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(
                logEventSink: new IikoSink(formatProvider),
                restrictedToMinimumLevel: LogEventLevel.Verbose,
                levelSwitch: null);
        }
    }
}
