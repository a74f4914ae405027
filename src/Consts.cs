/*
 * Compile-time constants shared across the plugin: the license module id for the entry attribute,
 * the logging endpoints, and project, source and release values used to tag log output.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string SentryDsn = "https://YOUR_SENTRY_PUBLIC_KEY@sentry.example/0";
        public const string ElkUrl = "https://logs.example";
        public const string ReleaseVersion = "5.3.2.2";
        public const string ReleaseType = "official";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";
        public const string PluginName = "SailPlayPlugin";
    }
}
