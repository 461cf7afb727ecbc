using Resto.Front.Api;

namespace Plugin.SailPlayPlugin
{
    /// <summary>
    /// The host's context that the SailPlay plugin runs in.
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Null until Initialize runs; only Initialize sets these.
        /// </summary>
        internal static Terminal Terminal { get; private set; }

        internal static Restaurant Restaurant { get; private set; }

        /// <summary>
        /// Keeps the host's terminal and restaurant for the plugin's code.
        /// </summary>
        public static void Initialize()
        {
            // A null host Operations throws NullReferenceException here; the start-failure test
            // expects that to reach the host log.
            Terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            Restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
        }
    }
}
