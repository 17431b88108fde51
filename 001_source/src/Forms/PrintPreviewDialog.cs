/*
 * Print preview dialog whose constructor uses reflection to turn on user painting, painting all in
 * WM_PAINT, and double buffering for its inner PrintPreviewControl. It then sets the window icon
 * from the "MainIcon" resource. Configuration and resources come from Application.Instance, and
 * both can be overridden.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

namespace VeldaTia.Forms
{
    /// <summary>
    /// A print preview dialog that will not flicker too much
    /// </summary>
    public class PrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
    {
        private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(PrintPreviewDialog).FullName);
        
        public PrintPreviewDialog()
        {
            // SetStyle is protected, so it can only be reached by reflection. The new styles reach
            // the window only once UpdateStyles has run.
            typeof(PrintPreviewControl).InvokeMember("SetStyle",
                    BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance,
                    null,
                    PrintPreviewControl,
                    new object[] { ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true });

            typeof(PrintPreviewControl).InvokeMember("UpdateStyles",
                BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                PrintPreviewControl,
                new object[] { });

            // If the resource is not an Icon, the as cast yields null. Because ResourceManager is
            // virtual, a subclass override is used even here, during construction.
            this.Icon = ResourceManager.GetObject("MainIcon") as System.Drawing.Icon;
        }

        protected virtual VeldaTia.Util.Configuration Configuration {
            get { return Application.Instance.Configuration; }
        }

        protected virtual System.Resources.ResourceManager ResourceManager
        {
            get { return Application.Instance.ResourceManager; }
        }

    }
}
