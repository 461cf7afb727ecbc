/*
 * Compile-time constants for the plugin: the license module id used by the entry point's
 * attribute, Sentry settings, and the project identifiers attached to every log event.
 */
namespace Plugin
{
    public static class Consts
    {

        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://public-key-placeholder@sentry.example/15";
        public const string ElkUrl = "https://logging.example";
        public const string ReleaseVersion = "10.6";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}
