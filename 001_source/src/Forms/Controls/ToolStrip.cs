/*
 * A ToolStrip that intercepts the mouse-activate window message and passes all other messages to
 * the base unchanged.
 */
using System;
using System.Windows.Forms;
using NLog;


namespace VeldaTia.Forms.Controls
{
    // selecting this class will conflict with 'System.Windows.Forms.ToolStrip'  
    public class ToolStrip : System.Windows.Forms.ToolStrip  {

        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_MOUSEACTIVATE:
                    WmMouseActivate(ref m);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        void WmMouseActivate(ref Message m)
        {
            // The base control still handles the message. Its result is then overwritten with the
            // activate code, so a click activates the window and the click itself is not
            // discarded.
            base.WndProc(ref m);
            m.Result = (IntPtr)MA_ACTIVATE;
        }





        private static Logger g_logger = LogManager.GetLogger(typeof(ToolStrip).FullName);
    }

}
