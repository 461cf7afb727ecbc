/*
 * Tests EntryPoint against a fake host: the class registers itself as PluginContext's log and
 * operation service, records each host log call as its level and message, and serves terminal T1
 * and restaurant R1 with department 042. xUnit makes a new instance for each test, so each test
 * starts with an empty record and a fresh registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    public sealed class EntryPointTests : ILog, IOperationService
    {
        private readonly List<string> lines = new List<string>();

        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        [Fact]
        public void StartAndStopWriteToHostLog()
        {
            new EntryPoint().Dispose();

            // Serilog renders string properties in quotes; Information reaches the host as Info
            // and Warning as Warn.
            Assert.Equal(new[]
            {
                "Info Run SailPlay plugin, project:\"iiko-sailplay\", version:\"10.6\", env:\"dev\", terminal:\"T1\", restaurant:\"R1\" \"042\"",
                "Warn Start project:\"iiko-sailplay\", version:\"10.6\", env:\"dev\"",
                "Info Stop SailPlay plugin, terminal:\"T1\"",
                "Info Plugin stopped.",
            }, lines);
        }

        [Fact]
        public void SentryGetsWarningsAsTaggedEventsAndInformationAsBreadcrumbs()
        {
            var events = new List<SentryEvent>();
            var breadcrumbs = new List<string>();
            using (new EntryPoint())
            {
                // An event processor that returns null drops the event, so the event is only
                // recorded here and not sent.
                SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e =>
                {
                    events.Add(e);
                    return null;
                }));
                Log.Information("i");
                Log.Warning("w");
                SentrySdk.ConfigureScope(scope => breadcrumbs.AddRange(scope.Breadcrumbs.Select(b => b.Message)));
            }

            // Information gave only a breadcrumb and Warning gave an event, so the event threshold
            // lies above Information.
            Assert.Equal("w", Assert.Single(events).Message.Message);
            Assert.Equal("T1", events[0].Tags["TerminalName"]);
            Assert.Equal("042", events[0].Tags["DepartmentCode"]);
            Assert.Contains("i", breadcrumbs);
        }

        [Fact]
        public void FailureDuringStartGoesToHostLog()
        {
            // With no operation service, starting fails with a NullReferenceException; the test
            // expects it to be logged through the host's Error overload that takes an exception,
            // not thrown.
            PluginContext.Operations = null;

            new EntryPoint();

            Assert.Equal("Error Object reference not set to an instance of an object. NullReferenceException", Assert.Single(lines));
        }

        [Fact]
        public void IikoSinkMapsLevels()
        {
            var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger();

            logger.Error(new InvalidOperationException(), "a");
            logger.Error("b");
            logger.Information("c");
            logger.Fatal("d");

            // Fatal reaches the host as Warn; an event with an exception takes the Error overload
            // that carries it.
            Assert.Equal(new[] { "Error a InvalidOperationException", "Error b", "Info c", "Warn d" }, lines);
        }

        void ILog.Info(string message) => lines.Add("Info " + message);

        void ILog.Warn(string message) => lines.Add("Warn " + message);

        void ILog.Error(string message) => lines.Add("Error " + message);

        /// <summary>
        /// Keeps only the exception's type name, so expected lines do not depend on exception
        /// messages or stack traces.
        /// </summary>
        void ILog.Error(string message, Exception exception) => lines.Add($"Error {message} {exception.GetType().Name}");

        Terminal IOperationService.GetHostTerminal() => new Terminal { Name = "T1" };

        Restaurant IOperationService.GetHostRestaurant() => new Restaurant { Name = "R1", DepartmentCode = "042" };
    }
}
