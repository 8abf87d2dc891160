/*
 * Routes unhandled exceptions from any thread and from the UI thread into one handler that logs
 * the message and stack trace to a file, then ends the process with exit code 1. The handlers are
 * attached before EmrUIBase is constructed, so failures during startup are caught too.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

namespace xEmr
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the emr application
        /// </summary>
		[STAThread]
		private static void Main(string[] args_)
		{
			try
			{
				AppDomain.CurrentDomain.UnhandledException += (o_, e_) =>
				{
					FatalExceptionObject(e_.ExceptionObject);
				};

				Application.ThreadException += (o_, e_) =>
				{
					FatalExceptionHandler.Handle(e_.Exception);
				};

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				new EmrUIBase(args_);
			}
			catch (Exception e)
			{
				FatalExceptionHandler.Handle(e);
			}
		}
		private static void FatalExceptionObject(object exceptionObject)
		{
			Exception ex = exceptionObject as Exception;
			if (ex == null)
			{
				// Wraps a thrown object that is not an Exception so the handler still gets a
				// message to log.
				ex = new NotSupportedException("Unhandled exception doesn't derive from System.Exception: " + exceptionObject.ToString());
			}
			FatalExceptionHandler.Handle(ex);
		}
	}

	internal static class FatalExceptionHandler
	{
		public static void Handle(Exception excp)
		{
			TextWriterTraceListener tracer;
			try
			{
				tracer = new TextWriterTraceListener("c:\\ProgramData\\TorsaLor\\xEmrConfig.log", "xEmrListener");
				Trace.Listeners.Add(tracer);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			tracer.WriteLine("xEmr Exception: " + excp.Message + "\n" + excp.StackTrace);
			tracer.Flush();
			tracer.Close();
			// Runs only after Flush and Close, so the log entry is written before the process
			// ends.
			Environment.Exit(1);
		}
	}
}
