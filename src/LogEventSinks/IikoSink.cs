/*
 * Forwards each Serilog event to the iiko host log, rendering its message with the format provider
 * given at construction.
 */
using System;
using Resto.Front.Api;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            string message = logEvent.RenderMessage(_formatProvider);
            
            // Error events carry their exception when one is present, and Information maps to
            // Info. Every other level, including Verbose, Debug, Warning and Fatal, falls through
            // to Warn.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
                return;
            }
            
            if (logEvent.Level == LogEventLevel.Error)
            {
                PluginContext.Log.Error(message);
                return;
            }
            
            if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(message);
                return;
            }
            
            PluginContext.Log.Warn(message);
        }
    }
}
