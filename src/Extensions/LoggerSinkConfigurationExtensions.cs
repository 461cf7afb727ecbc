using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Plugin.LogEventSinks;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// Adds a <see cref="IikoSink"/> that writes log events to Iiko Log file.
        /// </summary>
        /// <param name="loggerConfiguration">The logger sink configuration.</param>
        /// <param name="formatProvider"></param>
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            // A null format provider renders messages with the current culture's formatting.
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
