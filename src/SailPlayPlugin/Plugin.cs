/*
 * Logs the plugin's start, with its project name, release type and version, and its stop; Run
 * leaves the subscriptions stack untouched.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlayPlugin
{
    public static class Plugin
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            Log.Information("Plugin started: {ProjectName:l} {ReleaseType:l} {ReleaseVersion:l}", projectName, releaseType, releaseVersion);
        }

        public static void Stop()
        {
            Log.Information("Plugin stopping.");
        }
    }
}
