/*
 * A menu strip that handles the mouse-activate window message itself. Every other message goes to
 * the standard handler.
 */
using System;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls {
  /// <summary>
  /// Summary description for MenuStrip.
  /// </summary>
  public class MenuStrip : System.Windows.Forms.MenuStrip {
    protected override void WndProc(ref Message m) {
      switch (m.Msg) {
        case (int)Win32.WM.WM_MOUSEACTIVATE: {
            WmMouseActivate(ref m);
            return;
          }
      }
      base.WndProc(ref m);
    }

    private void WmMouseActivate(ref Message m) {
      base.WndProc(ref m);
      // The base handler still processes the message first. The result is then overwritten so that
      // a click activates the window and the click is kept, not discarded.
      m.Result = (IntPtr)MA_ACTIVATE;
    }

    //-------------------------------------------------------------------
    //  CONSTANTS
    //-------------------------------------------------------------------
    private const int MA_ACTIVATE = 1;
    //-------------------------------------------------------------------
    //  STATIC VARIABLES
    //-------------------------------------------------------------------
    private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(MenuStrip).FullName);
  }
}
