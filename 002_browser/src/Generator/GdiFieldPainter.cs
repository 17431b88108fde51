/*
 * Paints form fields onto a System.Drawing Graphics, supplying the label, value, underline and box
 * drawing that the base class lays out. It always passes fillable as false, so the base class's
 * interaction hooks are not called.
 */
using System;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.FormBuilder.Model;
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
  public class GdiFieldPainter : AbstractFieldPainter
  {
    private Graphics m_graphics;
    public GdiFieldPainter(Graphics graphics, Field field, FieldStyle fieldStyle, Element.EntryMethods defaultEntryMethod)
      : base(field, fieldStyle, defaultEntryMethod, false)
    {
      m_graphics = graphics;
      // Sets the caller's Graphics to millimetre units at scale 1 with anti-aliased text, matching
      // the sizes the base class computes; the setting stays on that shared object.
      Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      Graphics.PageUnit = GraphicsUnit.Millimeter;
      Graphics.PageScale = 1F;
    }

    protected Graphics Graphics
    {
      get { return m_graphics; }
    }

    protected override void PaintLabel(PointF location, float maxWidth, bool stretchToFit)
    {
      ParagraphPainter labelParagraphPainter = new ParagraphPainter(
        Graphics,
        FieldStyle.FontStyle,
        FieldStyle.ParagraphStyle);
      labelParagraphPainter.Draw(Field.Name, location, maxWidth, stretchToFit);
    }

    protected override void PaintValue(PointF location, int valueIndex, float maxWidth, bool stretchToFit)
    {
      // Out-of-range indexes draw nothing. FieldValueParagraphStyle comes from CalculateMembers,
      // which Draw runs first.
      if (valueIndex >= 0 && valueIndex < Field.Values.Count)
      {
        ParagraphPainter valueParagraphPainter = new ParagraphPainter(
          Graphics,
          FieldStyle.FieldValueFontStyle,
          FieldValueParagraphStyle);

        valueParagraphPainter.Draw(Field.Values[valueIndex], location, maxWidth, stretchToFit);
      }
    }

    private void PaintBorderlessBackground(PointF location, SizeF size)
    {
      // Uses a copy of the line style with colour switched off, so GdiBackPainter fills the
      // background without an outline and the underline is the only border.
      LineStyle borderlessLineStyle = (LineStyle)FieldStyle.FieldLineStyle.Clone();
      borderlessLineStyle.HasColor = false;
      GdiBackPainter backPainter = new GdiBackPainter(
        Graphics,
        FieldStyle.FieldFillStyle,
        borderlessLineStyle);
      backPainter.Draw(location, size);
    }

    protected override void PaintUnderline(PointF location, SizeF size)
    {
      #region Background
      PaintBorderlessBackground(location, size);
      #endregion

      #region Outline
      using (Pen pen = FieldStyle.FieldLineStyle.CreatePen())
      {
        // The pen width is converted from pixels because the page unit is millimetres.
        pen.Width = UnitUtils.PixelToMM(pen.Width);
        // Draws along the bottom edge of the rectangle.
        Graphics.DrawLine(
          pen,
          location.X,
          location.Y + size.Height,
          location.X + size.Width,
          location.Y + size.Height);
      }
      #endregion
    }

    protected override void PaintBox(PointF location, SizeF size)
    {
      #region Background & Outline
      // Fill and outline both come from GdiBackPainter.
      GdiBackPainter backPainter = new GdiBackPainter(
        Graphics,
       FieldStyle.FieldFillStyle,
        FieldStyle.FieldLineStyle);
      backPainter.Draw(location, size);
      #endregion
    }
  }
}
