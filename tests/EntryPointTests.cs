/*
 * Tests the plugin's load, unload and till logging sink against fakes of the till's log and
 * operation service. The constructor puts those fakes into the static PluginContext. xUnit builds
 * a new instance for each test, so every test starts with an empty log and no failure set. The
 * assertions compare the exact lines the fake log recorded, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

// Serilog's Log.Logger and the till's PluginContext are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class EntryPointTests
    {
        private readonly TillLog _log = new TillLog();
        private readonly Operations _operations = new Operations();

        public EntryPointTests()
        {
            PluginContext.Log = _log;
            PluginContext.Operations = _operations;
        }

        [Fact]
        public void LoadWritesContextThenStartedLine()
        {
            // The assertion runs inside the using block, before disposal unloads the plugin and
            // writes its stopping lines.
            using (new EntryPoint())
            {
                Assert.Equal(new[]
                {
                    "Info SailPlayPlugin context initialized.",
                    "Info Plugin started: iiko-sailplay official 5.3.2.2"
                }, _log.Lines);
            }
        }

        [Fact]
        public void LoadThatFailsLogsTheErrorAndDoesNotStart()
        {
            var failure = new InvalidOperationException("no terminal");
            // Makes GetHostTerminal throw, so that loading fails.
            _operations.Failure = failure;

            // The constructor must not throw here, or the test fails; the failure is expected as a
            // single Error line carrying that same exception.
            new EntryPoint();

            Assert.Equal(new[] { "Error no terminal" }, _log.Lines);
            Assert.Same(failure, _log.Exceptions.Single());
        }

        [Fact]
        public void UnloadWritesStoppingThenStoppedAndClosesSerilog()
        {
            var plugin = new EntryPoint();
            // Drops the load lines, so that only the unload lines are compared.
            _log.Lines.Clear();

            plugin.Dispose();
            // Once Serilog is closed, this line must reach no sink, so the fake log holds only the
            // two unload lines.
            Log.Information("after unload");

            Assert.Equal(new[] { "Info Plugin stopping.", "Info Plugin stopped." }, _log.Lines);
        }

        [Fact]
        public void TillSinkMapsLevels()
        {
            var exception = new Exception("boom");
            // The Verbose minimum lets Debug through, so its mapping is tested as well.
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(exception, "e1");
                logger.Error("e2");
                logger.Information("i");
                logger.Warning(exception, "w");
                logger.Debug("d");
                logger.Fatal(exception, "f");
            }

            // Error maps to Error, Information to Info, and Warning, Debug and Fatal all map to
            // Warn; w and f carry the same exception, yet only e1 hands it on.
            Assert.Equal(new[] { "Error e1", "Error e2", "Info i", "Warn w", "Warn d", "Warn f" }, _log.Lines);
            Assert.Same(exception, _log.Exceptions.Single());
        }

        private sealed class TillLog : ILog
        {
            public List<string> Lines { get; } = new List<string>();
            public List<Exception> Exceptions { get; } = new List<Exception>();

            public void Info(string message) => Lines.Add("Info " + message);
            public void Warn(string message) => Lines.Add("Warn " + message);
            public void Error(string message) => Lines.Add("Error " + message);

            /// <summary>
            /// Records the line through the one-argument Error, so it looks like any other line,
            /// and keeps the exception separately for the Same checks.
            /// </summary>
            public void Error(string message, Exception exception)
            {
                Error(message);
                Exceptions.Add(exception);
            }
        }

        private sealed class Operations : IOperationService
        {
            public Exception Failure { get; set; }

            public Terminal GetHostTerminal()
            {
                if (Failure != null)
                {
                    // Throws the exact instance that was set, so the test can match it with
                    // Assert.Same.
                    throw Failure;
                }
                return new Terminal { Id = Guid.NewGuid(), Name = "Till 1" };
            }

            public Restaurant GetHostRestaurant() => new Restaurant { Name = "Restaurant", DepartmentCode = "001" };
        }
    }
}
