/*
 * Keeps the release type given to Initialize in a static property, which stays null until
 * Initialize runs.
 */
namespace Plugin.SailPlay
{
    /// <summary>
    /// Контекст интеграции SailPlay
    /// </summary>
    public static class PluginContext
    {
        public static string ReleaseType { get; private set; }

        public static void Initialize(string releaseType)
        {
            ReleaseType = releaseType;
        }
    }
}
