/*
 * Only writes start and stop lines to the static Serilog logger: Run logs the project, version and
 * environment it is given, and Stop logs that SailPlay stopped.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Запуск и остановка интеграции SailPlay
    /// </summary>
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("SailPlay run, project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                projectName, releaseVersion, releaseType);
        }

        public static void Stop()
        {
            Log.Information("SailPlay stopped");
        }
    }
}
