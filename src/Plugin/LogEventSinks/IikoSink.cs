/*
 * Forwards each Serilog event to the host plugin log. It renders the message with the stored
 * format provider and then picks the host method by level.
 */
using System;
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
            var message = logEvent.RenderMessage(_formatProvider);

            // Only the Error branch with an exception passes that exception along.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                Resto.Front.Api.PluginContext.Log.Error(message, logEvent.Exception);
            }
            else if (logEvent.Level == LogEventLevel.Error)
            {
                Resto.Front.Api.PluginContext.Log.Error(message);
            }
            else if (logEvent.Level == LogEventLevel.Information)
            {
                Resto.Front.Api.PluginContext.Log.Info(message);
            }
            else
            {
                // Every level other than Error and Information, Warning included, lands here as
                // Warn.
                Resto.Front.Api.PluginContext.Log.Warn(message);
            }
        }
    }
}
