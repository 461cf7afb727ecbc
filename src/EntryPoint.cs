/*
 * Runs the plugin inside the iiko front. The constructor sets up Serilog with Sentry and iiko
 * sinks, initializes the view session, and then starts SailPlayPlugin, passing it the subscription
 * stack that Dispose later empties. Dispose undoes this in reverse: it stops the plugin, disposes
 * each subscription, shuts down the view session, and finally flushes the logger. Failures during
 * startup and in each shutdown step are caught and written to the host log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using Plugin.Extensions;
using ILogger = Serilog.ILogger;

namespace Plugin
{
    /// <summary>
    /// Plugin entry point class.
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Last in, first out, so Dispose undoes subscriptions in the reverse of the order they
        /// were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntryPoint"/> class.
        /// </summary>
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // A single try covers all of startup, so any step that throws skips every step after
            // it.
            try
            {
                InitializeComponents();

                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                             Consts.ProjectName,
                             Consts.ReleaseVersion,
                             Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // Writes to the host log rather than Serilog, because Log.Logger may not have been
                // configured when the failure occurred.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Initialize cros-cut concern components.
        /// </summary>
        private void InitializeComponents()
        {
            // The logger is set up first so that the later startup steps can log through its
            // sinks.
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        /// <summary>
        /// Initialize Logger.
        /// </summary>
        private static void InitializeLogger()
        {
            // Each event gets the four project properties. Sentry records Information and above as
            // breadcrumbs and sends Warning and above as events, while IikoSink receives
            // everything that passes the logger's minimum level.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    item.MinimumEventLevel = LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    // Reads the host terminal and restaurant, so PluginContext.Operations must
                    // already be usable here; if this throws, the rest of startup is skipped.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Dispose plugin.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The plugin is stopped before its subscriptions are disposed.
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
                // it happens at Syrve iikoFront sometimes, probably an incorrect closing, but it's ok
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each pop has its own try, so one failing subscription is logged and the remaining
            // ones are still disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    // it happens at Syrve iikoFront sometimes, probably an incorrect closing, but it's ok
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushing comes last so that messages from the shutdown steps still reach the sinks.
            // After this, Serilog is closed, so the final line goes only to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
