/*
 * Turns the base form into a fixed-border dialog centred on its parent, with no taskbar entry,
 * control box, minimize button or maximize button.
 */
namespace VeldaTia.Forms
{
  #region Using Directives

  using System.Windows.Forms;

  #endregion

  public class DialogBox : BaseForm
  {
    protected override void InitializeForm()
    {
      base.InitializeForm();

      // Configure appearance
      FormBorderStyle = FormBorderStyle.FixedDialog;
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.CenterParent;
      ShowInTaskbar = false;
      ControlBox = false;
      MaximizeBox = false;
      MinimizeBox = false;
    }
  }
}
