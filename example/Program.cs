// Does the till's part and no more: hands the plugin a log and the host's terminal and
// restaurant, loads the plugin, waits for a line on standard input and unloads it.
using System;
using Plugin;
using Resto.Front.Api;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Both statics must be set before the plugin is built, because its load logs through
            // Log and reads the host from Operations.
            PluginContext.Log = new ConsoleLog();
            // Positional arguments override terminal name, restaurant name and department code in
            // that order; running with one argument "Bar" gives terminal "Bar", restaurant
            // "Restaurant" and code "001".
            PluginContext.Operations = new Operations(
                args.Length > 0 ? args[0] : "Till 1",
                args.Length > 1 ? args[1] : "Restaurant",
                args.Length > 2 ? args[2] : "001");

            var plugin = new EntryPoint();
            // Blocks until Enter or end of input, and the plugin stays loaded the whole time.
            Console.ReadLine();
            // Unloads the plugin; the tests expect stopping and stopped lines here and Serilog
            // closed afterwards.
            plugin.Dispose();
        }

        private sealed class ConsoleLog : ILog
        {
            public void Info(string message) => Console.WriteLine("INFO  " + message);
            public void Warn(string message) => Console.WriteLine("WARN  " + message);
            public void Error(string message) => Console.WriteLine("ERROR " + message);
            /// <summary>
            /// Concatenating the exception uses its ToString, so the type, message and stack trace
            /// follow on their own line.
            /// </summary>
            public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + Environment.NewLine + exception);
        }

        private sealed class Operations : IOperationService
        {
            private readonly Terminal _terminal;
            private readonly Restaurant _restaurant;

            public Operations(string terminalName, string restaurantName, string departmentCode)
            {
                // A new Guid each run, so the terminal's Id changes on every start while its name
                // comes from the arguments.
                _terminal = new Terminal { Id = Guid.NewGuid(), Name = terminalName };
                _restaurant = new Restaurant { Name = restaurantName, DepartmentCode = departmentCode };
            }

            /// <summary>
            /// Hands back the same instances on every call, unlike the tests' fake, which builds
            /// new ones each time.
            /// </summary>
            public Terminal GetHostTerminal() => _terminal;
            public Restaurant GetHostRestaurant() => _restaurant;
        }
    }
}
