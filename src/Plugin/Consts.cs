/*
 * Holds the compile-time constants shared by the plugin. The license module id feeds the
 * EntryPoint attribute, and the Sentry, project and release values configure logging and are
 * passed to Main.Run at startup.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 61040018;
        
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.vendor.example/23";

        public const string ElkUrl = "https://crm.elk.vendor.example"; 
        
        public const string ReleaseVersion = "0.30.1.12";

        public const string ReleaseType = "market";
        
        public const string ProjectName = "iiko-sailplay";
        
        public const string SourceName = "plugin";

        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
