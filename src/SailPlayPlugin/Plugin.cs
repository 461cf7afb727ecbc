using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlayPlugin
{
    /// <summary>
    /// SailPlay plugin.
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// Runs the plugin; what it subscribes to in the host goes on <paramref name="subscriptions"/>.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            // This is the SailPlayPlugin PluginContext, so Initialize must have run first or
            // Terminal is null and this throws. Serilog quotes string values when rendering,
            // giving terminal:"T1".
            Log.Information("Run SailPlay plugin, project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}, terminal:{TerminalName}, restaurant:{RestaurantName} {DepartmentCode}",
                            projectName,
                            releaseVersion,
                            releaseType,
                            PluginContext.Terminal.Name,
                            PluginContext.Restaurant.Name,
                            PluginContext.Restaurant.DepartmentCode);
        }

        /// <summary>
        /// Stops the plugin.
        /// </summary>
        public static void Stop()
        {
            // Stop also reads Terminal, so it needs Initialize to have run.
            Log.Information("Stop SailPlay plugin, terminal:{TerminalName}", PluginContext.Terminal.Name);
        }
    }
}
