/*
 * Logs exceptions that reach the Windows Forms thread-exception and app-domain unhandled-exception
 * handlers through one NLog logger.
 */
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace CompactPlusConnect
{
  public class ErrorHandler
  {
    public static bool debug = Environment.GetCommandLineArgs().Contains("/debug");
    private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

    public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      // A "CMD" entry in the exception's data is logged as the message text along with the
      // exception.
      if (e.Exception.Data.Contains("CMD"))
        logger.Error(e.Exception, e.Exception.Data["CMD"].ToString() + "\n");
      else
        logger.Error(e.Exception);
    }

    public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      logger.Error(e.ExceptionObject as Exception);
    }
  }
}
