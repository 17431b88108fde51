/*
 * Behaves as the standard print controller, except that a Win32Exception thrown while ending a
 * print job is logged at debug level and not rethrown.
 */
using System;
using System.Drawing.Printing;
using NLog;

namespace VeldaTia.FormBuilder.Generator
{
	public class GenerationPrintController : StandardPrintController
	{
		public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
		{
			try
			{
				base.OnEndPrint(document, e);
			}
			catch (System.ComponentModel.Win32Exception win32Exception)
			{
				g_logger.Debug("PrintController Exception: {0}", win32Exception.Message);
			}
		}

		private static Logger g_logger = LogManager.GetLogger(typeof(GenerationPrintController).ToString());
	}
}
