/*
 * Starts and stops the plugin inside the iiko front host. The constructor configures the Serilog
 * logger, initializes the plugin context and the view session, then hands a shared subscription
 * stack to the plugin's Run. Any startup exception is written to the host log and not rethrown.
 * Dispose undoes this in reverse: it stops the plugin, disposes the stacked subscriptions, shuts
 * down the view session, and finally flushes Serilog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.Http;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Passed to SailPlayPlugin.Plugin.Run. Because it is a stack, Dispose releases whatever it
        /// holds in reverse order of pushing.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            try
            {
                // A throw at any step skips the remaining ones, so if logger setup fails the
                // plugin never runs.
                InitializeComponents();
                ViewSession.Initialize();
                SailPlayPlugin.Plugin.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }
        
        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }
        
        private static void InitializeLogger()
        {
            // Events go to three sinks: the ELK endpoint over HTTP with queueLimitBytes null (no
            // byte cap on the buffered queue), Sentry, and the host log through IikoSink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo
                .Http(requestUri: Consts.ElkUrl, queueLimitBytes: null)
                .WriteTo
                .Sentry(o => {
                    o.Dsn = Consts.SentryDsn;
                    o.SendDefaultPii = true;
                    o.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    o.MaxBreadcrumbs = 100;
                    o.Environment = Consts.ReleaseType;
                    o.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs, but only Warning and above
                    // are sent to Sentry as events.
                    o.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    o.MinimumEventLevel = LogEventLevel.Warning;
                    o.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    o.DefaultTags.Add("SourceName", Consts.SourceName);
                    o.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    o.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    AddIikoTags(o);
                })
                .WriteTo
                .IikoSink()
                .CreateLogger();
        }
        
        /// <summary>
        /// Adds the host terminal's id and name and the host restaurant's name and department code
        /// as default Sentry tags, read from the host API when the options callback runs.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", hostTerminal.Name);
            
            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            options.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }
        
        public void Dispose()
        {
            // InvalidComObjectException is ignored and other exceptions are logged. Either way,
            // disposal continues.
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each pop has its own try, so one failing Dispose does not leave the rest undisposed.
            // The loop ends when the stack is empty.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }
            
            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
            
            // Flushes buffered Serilog events, including the HTTP queue, and closes the sinks. The
            // last message therefore goes straight to the host log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
