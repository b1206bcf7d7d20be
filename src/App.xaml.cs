/*
 * Hooks the three .NET unhandled-exception sources at construction, so a crash from the UI
 * dispatcher, another thread or an unobserved task writes a minidump into a CrashDumps folder
 * beside the executable. At startup it also copies the first command-line argument into a shared
 * update flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using WindowFit.Helpers;

namespace WindowFit
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Only the first argument is checked, and the match is exact and case-sensitive; any
            // other value, or no argument, leaves the flag untouched.
            if (e.Args.Length != 0 && e.Args[0].Equals("update"))
                EtcHelper.updateFlag = true;
        }

        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            SaveDump("Dispatcher");
            // Leaving Handled false lets the exception continue after the dump is written, so the
            // app still terminates.
            e.Handled = false;
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            SaveDump("AppDomain");
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            SaveDump("Task");
        }

        private void SaveDump(string src)
        {
            string file = $"WinFit_{src}_{DateTime.Now:yyyyMMdd_HHmmss}.dmp";
            string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CrashDumps");
            System.IO.Directory.CreateDirectory(dir);
            DumpHelper.WriteMiniDump(System.IO.Path.Combine(dir, file));
        }
    }
}
