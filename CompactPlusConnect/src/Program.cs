using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace CompactPlusConnect
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: /Name=&lt;instance&gt; (own settings file, name in the title) and /Debug
        /// (Debug menu and log window); the program passes both when it starts another instance.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.ThreadException += ErrorHandler.Application_ThreadException;
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += ErrorHandler.CurrentDomain_UnhandledException;

            // The log is set up before the settings file is read, and again with the Debug
            // setting read from it.
            State state = State.Start(args, null, ConfigureLog);
            ConfigureLog(state);
            LogManager.GetCurrentClassLogger().Info("Start, instance " + state.currentUserSettingsXMLfileName);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RunMainForm();
        }

        private static void ConfigureLog(State state)
        {
            var configuration = new LoggingConfiguration();
            configuration.AddRule(state.Preferences.Debug ? LogLevel.Debug : LogLevel.Info, LogLevel.Fatal,
                new FileTarget("logfile")
                {
                    FileName = state.LogFileName,
                    // Every instance writes to this file.
                    KeepFileOpen = false,
                    Layout = "${longdate} ${level:uppercase=true} [" + state.currentUserSettingsXMLfileName + "] ${logger} ${message} ${exception:format=tostring}",
                });
            LogManager.Configuration = configuration;
        }

        /// <summary>
        /// Kept apart from Main, so that a runtime that cannot load the main window (it hosts WPF
        /// panels) fails here, after the state and the log are set up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunMainForm()
        {
            Application.Run(new MainForm());
        }
    }
}
