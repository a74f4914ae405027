/*
 * Writes the single line that marks the plugin's context as initialized.
 */
using Serilog;

namespace Plugin.SailPlayPlugin
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("{PluginName:l} context initialized.", Consts.PluginName);
        }
    }
}
