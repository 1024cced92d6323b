// Stand-in for the Sentry.Serilog sink, which no registry here serves: a small sink that hands on
// to the Sentry SDK. Events at or above MinimumEventLevel are captured, those at or above
// MinimumBreadcrumbLevel become breadcrumbs; disposing the sink closes and flushes the SDK.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;
        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public sealed class SentrySink : ILogEventSink, IDisposable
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
            var message = logEvent.RenderMessage();
            var level = ToSentryLevel(logEvent.Level);
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }
            else if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Enum.Parse(typeof(BreadcrumbLevel), level.ToString()));
            }
        }

        public void Dispose() => _sdk.Dispose();

        private static SentryLevel ToSentryLevel(LogEventLevel level) => level switch
        {
            LogEventLevel.Information => SentryLevel.Info,
            LogEventLevel.Warning => SentryLevel.Warning,
            LogEventLevel.Error => SentryLevel.Error,
            LogEventLevel.Fatal => SentryLevel.Fatal,
            _ => SentryLevel.Debug
        };
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        /// <summary>Runs configure once, now, and adds a sink that sends to Sentry.</summary>
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return writeTo.Sink(new SentrySink(options));
        }
    }
}
