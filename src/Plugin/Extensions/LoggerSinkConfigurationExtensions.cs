/*
 * Adds an IikoSink call to Serilog's WriteTo chain, as used in EntryPoint. The optional format
 * provider goes to the sink for message rendering, and null means default formatting.
 */
using System;
using Serilog;
using Serilog.Configuration;
using Plugin.LogEventSinks;

namespace Plugin.Extensions
{
    // ReSharper disable once InconsistentNaming
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
