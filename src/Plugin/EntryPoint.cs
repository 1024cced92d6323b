/*
 * Acts as the host's plugin entry point. The constructor configures Serilog to write to both
 * Sentry and the host log, initializes the SailPlay context and ViewSession, then starts Main,
 * which receives a shared stack for its disposables. Dispose undoes this in reverse order: it
 * stops Main, pops and disposes each subscription, shuts down ViewSession and finally flushes
 * Serilog. Every step of disposal is guarded on its own, so one failure never stops the steps
 * after it.
 */
using Awesome.Iiko.ViewSession;
using Plugin.SailPlay;
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Plugin.Extensions;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    /// <summary>
    /// Точка входа в плагин
    /// </summary>
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Корзина подписок
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Конструктор
        /// </summary>
        public EntryPoint()
        {
            // The stack is created outside the try, so Dispose can always drain it even when
            // initialization throws part way.
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger and SailPlay context are set up first, so they exist before
                // ViewSession and Main.Run execute.
                InitializeComponents();
                ViewSession.Initialize();
                // Whatever Main pushes onto this stack is disposed by Dispose, last pushed first.
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

                // Warning level meets the Sentry MinimumEventLevel, so startup is reported as a
                // Sentry event, and IikoSink writes it as Warn.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception ex)
            {
                // This uses the host log rather than Serilog because the failure may occur before
                // the logger exists; the plugin object is still constructed.
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Инициализируем компоненты
        /// </summary>
        private void InitializeComponents()
        {
            InitializeLogger();
            // This is the SailPlay PluginContext, not the Resto one aliased in the usings.
            SailPlay.PluginContext.Initialize(Consts.ReleaseType);
        }

        /// <summary>
        /// Инициализируем логгер
        /// </summary>
        private static void InitializeLogger()
        {
            // This replaces the global Serilog logger; each event carries these four properties
            // and goes to both Sentry and IikoSink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = Consts.SentryDsn;
                    options.SendDefaultPii = true;
                    options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 200;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;
                    // Information and above becomes breadcrumbs (up to 200 are kept); Warning and
                    // above becomes Sentry events, so an earlier Information line travels with a
                    // later Warning.
                    options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    // Host tags are read once, at logger creation, not per event.
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Добавляем дополнительные тэги из ресто в сообщение в логировании
        /// </summary>
        /// <param name="options"></param>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            // If the host returns null, the null-conditional makes the tag value null instead of
            // throwing.
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal?.Name);
            
            var terminalGroup = PluginContext.Operations.GetHostTerminalsGroup();
            options.DefaultTags.Add("TerminalsGroupId", terminalGroup?.Id.ToString());
            options.DefaultTags.Add("TerminalsGroupName", terminalGroup?.Name);
                    
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant?.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
            options.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
            options.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString()); 
        }


        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                // Main is stopped before its subscriptions are disposed.
                Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                // игнорируем ошибку
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Pop runs before Dispose, so a throwing subscription is still removed and the loop
            // always terminates.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    // игнорируем ошибку
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                // This comes after the subscriptions, mirroring the constructor, where ViewSession
                // started before Main.Run.
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // This flushes pending Sentry and IikoSink events; after it, Serilog calls go nowhere,
            // which is why the final message uses the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
