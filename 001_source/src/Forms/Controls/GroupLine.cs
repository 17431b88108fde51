/*
 * A GroupBox with three 2-pixel Label strips along its left, right and bottom edges. The
 * constructor sets their thickness, and OnResize stretches and moves them to fit the current size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls
{
  public class GroupLine : GroupBox 
  {
    #region Constructors
    // INITIALIZATION
    public GroupLine()
    {
      FlatStyle = FlatStyle.System;
      Width = 150;
      Height = 150;

      Controls.AddRange(new Control[] { left, right, bottom });

      left.Width = 2;
      right.Width = 2;
      bottom.Height = 2;
    }

    // OVERRIDE
    protected override void OnResize(EventArgs e) 
    {
      base.OnResize(e);
      
      left.Height = Height;
      left.Location = new Point(0, 0);
      right.Height = Height;
      // For a 150-pixel-wide box the right strip starts at x 148, so its 2 pixels end flush with
      // the edge.
      right.Location = new Point(Width - 2, 0);
      bottom.Width = Width;
      bottom.Location = new Point(0, Height - 2);
    }
    #endregion

    #region Instance Variables
    private Label left = new Label();
    private Label right = new Label();
    private Label bottom = new Label();
    #endregion
  }
}
