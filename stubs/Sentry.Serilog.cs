// Stand-in for Sentry.Serilog, which is not served: a Serilog sink that hands events on to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;

        public SentrySink(SentrySerilogOptions options)
        {
            this.options = options;
            SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            // Serilog's Verbose..Fatal to Sentry's Debug..Fatal; breadcrumb levels stand one below.
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }

            if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)((int)level - 1));
            }
        }

        public void Dispose()
        {
            SentrySdk.Close();
        }
    }
}
