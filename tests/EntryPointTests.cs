/*
 * Tests EntryPoint by playing the till host. Each test's constructor puts a fresh recording till
 * log and host data into the host's static context. Each check then reads the recorded till lines,
 * the static Serilog logger or the Sentry SDK. These are process-wide statics, so tests run one at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Plugin.LogEventSinks;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Serilog.Events;
using Serilog.Parsing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    /// <summary>The test plays the till host: a till log that records each line, and host data.</summary>
    public sealed class TillLog : ILog
    {
        /// <summary>
        /// Each call appends one line made of the level word, a space and the message, so tests can
        /// match prefixes such as "Warn Start".
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Only the Error overload with an exception sets this, and nothing clears it.
        /// </summary>
        public Exception LastException;

        public void Error(string message) => Lines.Add("Error " + message);
        public void Error(string message, Exception exception) { Lines.Add("Error " + message); LastException = exception; }
        public void Info(string message) => Lines.Add("Info " + message);
        public void Warn(string message) => Lines.Add("Warn " + message);
    }

    public class EntryPointTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty till log.
        /// </summary>
        private readonly TillLog tillLog = new TillLog();

        public EntryPointTests()
        {
            Resto.Front.Api.PluginContext.Log = tillLog;
            Resto.Front.Api.PluginContext.Operations = new Operations
            {
                Terminal = new Terminal { Id = Guid.NewGuid(), Name = "Till 1" },
                TerminalsGroup = new TerminalsGroup { Id = Guid.NewGuid(), Name = "Hall" },
                Restaurant = new Restaurant { Name = "Cafe", DepartmentCode = "D-01", CompanyName = "Cafe LLC", DepartmentId = Guid.NewGuid() }
            };
        }

        [Fact]
        public void StartRunsSailPlayAndLogsStartToTillAndSentry()
        {
            using (new EntryPoint())
            {
                Assert.Contains(tillLog.Lines, l => l.StartsWith("Info SailPlay run") && l.Contains("\"iiko-sailplay\""));
                Assert.Contains(tillLog.Lines, l => l.StartsWith("Warn Start project:\"iiko-sailplay\""));
                // Expects the start to send at least one Sentry event, which leaves a non-empty
                // last event id.
                Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
            }
        }

        [Fact]
        public void StopEndsWithPluginStoppedAndClosesTheLogger()
        {
            new EntryPoint().Dispose();
            // This is logged after disposal, and the checks expect it not to reach the till log,
            // so the stop line must still be last.
            Log.Warning("after stop");

            Assert.Equal("Info SailPlay stopped", tillLog.Lines[tillLog.Lines.Count - 2]);
            Assert.Equal("Info Plugin stopped.", tillLog.Lines.Last());
        }

        [Fact]
        public void FailedStartLogsErrorWithoutThrowing()
        {
            // With no host data, the start is expected to hit a NullReferenceException, pass it to
            // Error and not throw out of the constructor.
            Resto.Front.Api.PluginContext.Operations = null;

            using (new EntryPoint())
            {
                Assert.IsType<NullReferenceException>(tillLog.LastException);
                Assert.DoesNotContain(tillLog.Lines, l => l.Contains("Start project"));
            }
        }

        [Fact]
        public void HostTagsReachSentryEventsAndNoRestaurantStillStarts()
        {
            // Starts a plug-in and hooks a processor that keeps each event and passes it on, then
            // logs a warning; without a Sentry event, seen stays null and reading Tags throws.
            IReadOnlyDictionary<string, string> Tags()
            {
                SentryEvent seen = null;
                using (new EntryPoint())
                {
                    SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e => seen = e));
                    Log.Warning("tagged");
                }
                return seen.Tags;
            }

            var tags = Tags();
            Assert.Equal("Till 1", tags["TerminalName"]);
            Assert.Equal("Hall", tags["TerminalsGroupName"]);
            Assert.Equal("Cafe", tags["RestaurantName"]);
            Assert.Equal("D-01", tags["DepartmentCode"]);
            Assert.Equal("Cafe LLC", tags["CompanyName"]);

            // The indexer lookups below need the restaurant tag keys to exist with null values.
            Resto.Front.Api.PluginContext.Operations.Restaurant = null;
            tags = Tags();
            Assert.Contains(tillLog.Lines, l => l.StartsWith("Warn Start project"));
            Assert.Equal("Till 1", tags["TerminalName"]);
            Assert.Null(tags["RestaurantName"]);
            Assert.Null(tags["CompanyName"]);
        }

        [Fact]
        public void IikoSinkMapsLevelsToTillLog()
        {
            var sink = new IikoSink(null);
            var error = new InvalidOperationException("boom");
            // Each template is just the level name, so a recorded line reads as the till level
            // word followed by the level name.
            void Emit(LogEventLevel level, Exception exception = null) => sink.Emit(new LogEvent(DateTimeOffset.Now, level, exception,
                new MessageTemplateParser().Parse(level.ToString()), Enumerable.Empty<LogEventProperty>()));

            Emit(LogEventLevel.Error, error);
            Emit(LogEventLevel.Error);
            Emit(LogEventLevel.Information);
            Emit(LogEventLevel.Warning);
            Emit(LogEventLevel.Fatal, error);

            // Fatal maps to Warn, whose till method takes no exception, so LastException still
            // comes from the first Error call.
            Assert.Equal(new[] { "Error Error", "Error Error", "Info Information", "Warn Warning", "Warn Fatal" }, tillLog.Lines);
            Assert.Same(error, tillLog.LastException);
        }
    }
}
