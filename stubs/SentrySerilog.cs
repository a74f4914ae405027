// Stand-in for Sentry.Serilog, which is not served: a Serilog sink that hands each event on to the
// served Sentry SDK.
using System;
using Sentry;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        /// <summary>
        /// Left unset, both levels stay at Verbose in this stub, so every Serilog event is sent as
        /// a Sentry event; Sentry.Serilog defaults them to Information and Error.
        /// </summary>
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            string message = logEvent.RenderMessage();

            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                // Serilog's levels, from Verbose up, stand one above Sentry's event levels and two
                // above its breadcrumb levels.
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1)
                });
                return;
            }

            if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Math.Max(-1, (int)logEvent.Level - 2));
            }
        }

        public void Dispose()
        {
            _sdk.Dispose();
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(
            this LoggerSinkConfiguration loggerConfiguration,
            Action<Sentry.Serilog.SentrySerilogOptions> configureOptions)
        {
            var options = new Sentry.Serilog.SentrySerilogOptions();
            configureOptions(options);
            return loggerConfiguration.Sink(new Sentry.Serilog.SentrySink(options));
        }
    }
}
