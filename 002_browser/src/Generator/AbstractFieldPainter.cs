/*
 * Lays out and draws one form field: an optional name label, then an entry area (an underline, a
 * box, a row of letter boxes or a checkbox), then the field's value text. Measure and Draw both
 * start by running CalculateMembers, which fills the shared calculation fields: label size,
 * normalized label width, field width, value paragraph style, ascents and descents. Both then
 * apply the same fit test to decide whether the entry area stays on the label's line or wraps onto
 * extra lines. Subclasses do the actual painting through the abstract Paint methods and may
 * override the interaction hooks. Sizes are in millimetres.
 */
using System;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using EntryMethods = VeldaTia.FormBuilder.Model.Element.EntryMethods;
using NLog;
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
  abstract public class AbstractFieldPainter : Painter, IFieldPainter
  {
    #region Private members
    Field m_field;
    FieldStyle m_fieldStyle;
    /// <summary>
    /// Entry method used when the field's own EntryMethod is Default.
    /// </summary>
    EntryMethods m_defaultEntryMethod;
    float m_labelAscent, m_labelDescent, m_valueAscent, m_valueDescent;
    /// <summary>
    /// Downward shift that Draw applies so a label shorter than one entry line does not push the
    /// entry rectangle above the given location; CalculateMembers assigns it only in that case.
    /// </summary>
    private float m_locationYOffset = 0;
    /// <summary>
    /// When true, Draw also calls PaintInteractionField and PaintInteractionCheck for each entry
    /// area.
    /// </summary>
    private bool m_fillable;
    #endregion

    #region Calculation fields
    // These fields are calculated by Measure or Draw

    SizeF m_labelSize;
    /// <summary>
    /// Size of the letter i in the label font; its width is the gap after the name and its height
    /// stands for one label line when the value is placed.
    /// </summary>
    SizeF m_labelThinSize;
    /// <summary>
    /// Distance from the field's left edge to where the entry area starts, snapped to whole letter
    /// boxes when NormalizeWidth applies.
    /// </summary>
    float m_normalizedLabelWidth;
    /// <summary>
    /// Entry area width: the FieldLength-based width, widened to fit measured values.
    /// </summary>
    float m_fieldWidth;
    private ParagraphStyle m_fieldValueParagraphStyle = new ParagraphStyle();
    #endregion

    #region Constructor & Destructor
    public AbstractFieldPainter(Field field, FieldStyle fieldStyle, EntryMethods defaultEntryMethod, bool fillable)
    {
      m_field = field;
      m_fieldStyle = fieldStyle;
      m_defaultEntryMethod = defaultEntryMethod;
      m_fillable = fillable;
    }
    #endregion

    #region Abstract members
    abstract protected void PaintLabel(PointF location, float maxWidth, bool stretchToFit);
    abstract protected void PaintValue(PointF location, int valueIndex, float maxWidth,bool stretchToFit);
    abstract protected void PaintUnderline(PointF location, SizeF size);
    abstract protected void PaintBox(PointF location, SizeF size);
    #endregion

    #region New properties
    protected Field Field
    {
      get { return m_field; }
    }
    protected FieldStyle FieldStyle
    {
      get { return m_fieldStyle; }
    }
    
    protected EntryMethods EntryMethod
    {
      get { return Field.EntryMethod == EntryMethods.Default ? m_defaultEntryMethod : Field.EntryMethod; }
    }

    float IndentationBefore
    {
      get { return UnitUtils.InchToMM(FieldStyle.ParagraphStyle.Indentation.Before); }
    }
    float IndentationAfter
    {
      get { return UnitUtils.InchToMM(FieldStyle.ParagraphStyle.Indentation.After); }
    }
    #endregion New properties
    #region Calculations

    /// <summary>
    /// Called first by both Measure and Draw, so each works from values computed for its own
    /// maxWidth, includes and value range.
    /// </summary>
    void CalculateMembers(float maxWidth, FieldPainterIncludes includes, int valueIndex, int maxValueIndex)
    {
      m_labelSize = SizeF.Empty;
      // Fallback label width when the name is not measured: the three indentations converted to
      // millimetres.
      float labelWidth = UnitUtils.InchToMM(FieldStyle.ParagraphStyle.Indentation.Before + FieldStyle.ParagraphStyle.Indentation.First + FieldStyle.ParagraphStyle.Indentation.After);

      ParagraphPainter labelPainter = new ParagraphPainter(
        MeasureGraphics,
        FieldStyle.FontStyle,
        FieldStyle.ParagraphStyle);
      m_labelAscent = labelPainter.Ascent;
      m_labelDescent = labelPainter.Descent;
      m_labelThinSize = labelPainter.Measure("i", maxWidth);

      if (Field.NameShown && (includes & FieldPainterIncludes.Name) != 0)
      {
        m_labelSize = labelPainter.Measure(Field.Name, maxWidth, false,out labelWidth);
        // Adds one narrow-letter gap so the entry area does not touch the name.
        labelWidth += m_labelThinSize.Width;
      }
      else
      {
        // Without a name, the label area is one entry line high, which keeps the entry and
        // checkbox positions derived from it valid.
        m_labelSize.Height = CharHeight + LabelDescent;
      }

      if ((includes & FieldPainterIncludes.Value) != 0
        && m_labelSize.Height < CharHeight + LabelDescent)
      {
        // Example: label height 4, CharHeight 6, descent 1 gives an offset of 3, so the entry top
        // (label bottom minus 7) lands on the given location instead of above it.
        m_locationYOffset = CharHeight + LabelDescent - m_labelSize.Height;
      }
      // The trailing indentation is removed and the leading one is kept out of the rounding, so
      // only the text part snaps to whole letter boxes.
      labelWidth -= IndentationAfter;
      // We need the line spacing to be 1.0 since the fields do not change lines.
      m_normalizedLabelWidth = IndentationBefore 
        + NormalizeWidth(labelWidth - IndentationBefore);

      // Rebuilt from the field's paragraph style on every call, with line spacing 1 so the value
      // painter created below reports single-spaced metrics.
      m_fieldValueParagraphStyle = (ParagraphStyle)FieldStyle.ParagraphStyle.Clone();
      m_fieldValueParagraphStyle.Spacing.Line = 1;

      if (Field.NameShown && (includes & FieldPainterIncludes.Name) != 0)
      {
        // Indents the value's first line by the normalized label width, converted back to inches,
        // so the value starts after the label.
        m_fieldValueParagraphStyle.Indentation.First = UnitUtils.InchFromMM((decimal)m_normalizedLabelWidth);
      }

      ParagraphPainter fieldValuePainter = new ParagraphPainter(
        MeasureGraphics,
        FieldStyle.FieldValueFontStyle,
        FieldValueParagraphStyle);

      // We need the line height for the field value for later.
      m_valueAscent = fieldValuePainter.Ascent;
      m_valueDescent = fieldValuePainter.Descent;
      // Calc spacing between lines
      m_fieldValueParagraphStyle.Spacing.Line = (decimal)(CharHeight / fieldValuePainter.LineHeight);
      m_fieldWidth = CalcFieldWidth();

      if ((includes & FieldPainterIncludes.Value) != 0)
      {
        // Only values before maxValueIndex are measured, so the (0, 1) overloads size the entry
        // for the first value alone.
        for (int i = 0; i < maxValueIndex && i < Field.Values.Count; i++)
        {
          float firstLineIndent;
          int lineCount;
          SizeF measuredWidth = fieldValuePainter.Measure(Field.Values[i], maxWidth, false, out firstLineIndent, out lineCount);
          // The value being drawn counts all its lines; other values count as one line.
          int valueIndent = i == valueIndex ? lineCount : 1;
          // Just need to worry about the last line of the value
          float adjustedMeasuredWidth = maxWidth * (valueIndent - 1) + measuredWidth.Width - (lineCount > 1 ? m_normalizedLabelWidth : 0);
          // Example with maxWidth 100 and label width 30: a selected three-line value measuring 40
          // needs 100 * 2 + 40 - 30 = 210; unselected, it needs 40 - 30 = 10.
          m_fieldWidth = Math.Max(m_fieldWidth, adjustedMeasuredWidth);
        }
      }
    }
    #endregion
    #region Measure members
    /// <param name="maxWidth">Width allowed by client's area (mm)</param>
    /// <returns>Size of field (mm)</returns>
    public SizeF Measure(float maxWidth)
    {
      // Measures the label and the entry for the first value only.
      return this.Measure(maxWidth, FieldPainterIncludes.All, 0,1);
    }

    public SizeF Measure(float maxWidth, FieldPainterIncludes includes, int valueIndex, int maxValueIndex)
    {
      CalculateMembers(maxWidth, includes, valueIndex, maxValueIndex);
      SizeF result;

      if ((includes & FieldPainterIncludes.Value) != 0)
      {

        // Checkboxes always stay on the label's line. A normal field stays there only if label,
        // entry and trailing indentation fit in maxWidth. Draw repeats this test, so measured
        // height matches what is drawn.
        float fieldWidth = FieldWidth;
        // If field can be integrated to the label
        if (Field.Type == Field.FieldTypes.CheckBox || m_normalizedLabelWidth + fieldWidth + IndentationAfter <= maxWidth)
        {
          result = new SizeF(
            Math.Max(m_labelSize.Width, m_normalizedLabelWidth + fieldWidth + IndentationAfter),
            Math.Max(m_labelSize.Height, CharHeight + LabelDescent));
        }
        else
        {

          // Width of each continuation line, between the leading and trailing indentations.
          float maxLineWidth = maxWidth - UnitUtils.InchToMM(FieldStyle.ParagraphStyle.Indentation.Before + FieldStyle.ParagraphStyle.Indentation.After);
          // Extra lines below the first. Math.IEEERemainder rounds the quotient to the nearest
          // integer, so the remainder can be negative, and the test picks Floor or Ceiling.
          // Example: line width 100, no indentation, label 30, entry 120 gives remainder 20; 30 +
          // 20 <= 100, so Floor(150 / 100) = 1 extra line.
          int numLines = (int)((m_normalizedLabelWidth + Math.IEEERemainder(fieldWidth, maxLineWidth) + IndentationAfter <= maxWidth)
            ? Math.Floor((double)(m_normalizedLabelWidth + fieldWidth + IndentationAfter) / maxLineWidth)
            : Math.Ceiling((double)(m_normalizedLabelWidth + fieldWidth + IndentationAfter) / maxLineWidth));
          result = new SizeF(maxWidth, Math.Max(m_labelSize.Height, CharHeight + LabelDescent) + CharHeight * numLines);
        }
      }
      else
      {
        // Without the value, only the label size counts: the measured name, or one entry line high
        // when no name is measured.
        result = m_labelSize;
      }

      return result;
    }
    #endregion
    #region New ReadOnly properties

    protected ParagraphStyle FieldValueParagraphStyle
    {
      get { return m_fieldValueParagraphStyle; }
    }

    /// <summary>
    /// Same value as LabelDescent.
    /// </summary>
    public float Descent
    {
      get { return m_labelDescent; }
    }
    public float LabelDescent
    {
      get { return m_labelDescent; }
    }
    public float LabelAscent
    {
      get { return m_labelAscent; }
    }
    public float ValueDescent
    {
      get { return m_valueDescent; }
    }
    public float ValueAscent
    {
      get { return m_valueAscent; }
    }

    #endregion New Properties
    #region Helper methods

    /// <summary>
    /// For letter boxes on a normal field, truncates to whole boxes and adds one. Width 5 at typed
    /// width 2.1 gives (2 + 1) * 2.1 = 6.3. Widths of 0 or less become 0, and other styles return
    /// the width unchanged.
    /// </summary>
    float NormalizeWidth(float width)
    {
      return FieldStyle.EntryStyle == FieldStyle.EntryStyleTypes.LetterBoxes && Field.Type == Field.FieldTypes.Normal ?
        (width > 0 ? (((int)(width / CharWidth)) + 1) * CharWidth : 0) : width;
    }
    #endregion

    #region Draw members
    /// <param name="location">Location to draw field</param>
    /// <param name="maxWidth">Width allowed by client's area</param>
    public void Draw(PointF location, float maxWidth, bool stretchToFit)
    {
      // Draws the first value only, matching Measure(maxWidth).
      Draw(location,maxWidth, stretchToFit, FieldPainterIncludes.All, 0, 1);
    }

    public void Draw(PointF location, float maxWidth, bool stretchToFit, FieldPainterIncludes includes, int valueIndex, int maxValueIndex)
    {
      // Recomputes the layout instead of reusing an earlier Measure, so Draw can be called alone.
      CalculateMembers(maxWidth, includes, valueIndex, maxValueIndex);
      location.Y += m_locationYOffset;


      // Draw label
      if (Field.NameShown && (includes & FieldPainterIncludes.Name) != 0)
      {
        PaintLabel(location, maxWidth, stretchToFit);
      }

      if ((includes & FieldPainterIncludes.Value) != 0)
      {
        float fieldWidth = FieldWidth;
        // Draw underscore for field
        // First location
        RectangleF[] locations;
        int numLines;
        // If field can be integrated to the label
        if (Field.Type == Field.FieldTypes.CheckBox || m_normalizedLabelWidth + fieldWidth + IndentationAfter <= maxWidth)
        {
          // One rectangle sitting on the label's last line: its top is the label bottom minus
          // CharHeight and the label descent. With stretchToFit it fills the rest of the line up
          // to the trailing indentation.
          locations = new RectangleF[] {  
            new RectangleF(location.X + m_normalizedLabelWidth, 
              location.Y + m_labelSize.Height - CharHeight - LabelDescent, 
              stretchToFit ? 
                maxWidth - (m_normalizedLabelWidth + IndentationAfter) : fieldWidth, CharHeight)};
          numLines = 0;
        }
        else
        {
          float maxLineWidth = maxWidth - UnitUtils.InchToMM(FieldStyle.ParagraphStyle.Indentation.Before + FieldStyle.ParagraphStyle.Indentation.After);
          numLines = (int)((m_normalizedLabelWidth + Math.IEEERemainder(fieldWidth, maxLineWidth) + IndentationAfter <= maxWidth)
            ? Math.Floor((double)(m_normalizedLabelWidth + fieldWidth + IndentationAfter) / maxLineWidth)
            : Math.Ceiling((double)(m_normalizedLabelWidth + fieldWidth + IndentationAfter) / maxLineWidth));

          // One slot for the label's line, which runs to the right margin, plus numLines
          // continuation rectangles that start at the leading indentation, each CharHeight lower.
          locations = new RectangleF[numLines + 1];
          float y = location.Y + m_labelSize.Height - CharHeight - LabelDescent;
          locations[0] = new RectangleF(location.X + m_normalizedLabelWidth,
            y,
            maxWidth - (m_normalizedLabelWidth + IndentationAfter), CharHeight);
          for (int i = 1; i <= numLines; i++)
          {
            locations[i] = new RectangleF(location.X + IndentationBefore, y + CharHeight * i, maxLineWidth, CharHeight);
          }
        }

        // Draw each line
        foreach (RectangleF fieldRec in locations)
        {
          PointF fieldLocation = fieldRec.Location;
          SizeF fieldSize = fieldRec.Size;
          // Normal fields get a box, letter boxes or an underline only when the line style has a
          // colour; otherwise only the interaction field is produced.
          if (Field.Type == Field.FieldTypes.Normal)
          {
            if (FieldStyle.FieldLineStyle.HasColor)
            {
              if (FieldStyle.EntryStyle == FieldStyle.EntryStyleTypes.Boxed)
              {
                PaintBox(fieldLocation, fieldSize);
                if (m_fillable)
                {
                  // Whole-line entries pass -1 for maxChars, while DrawLetterBoxes passes 1 per
                  // box.
                  PaintInteractionField(fieldRec, -1);
                }
              }
              else if (FieldStyle.EntryStyle == FieldStyle.EntryStyleTypes.LetterBoxes)
              {
                DrawLetterBoxes(fieldLocation, fieldSize);
              }
              else
              {
                PaintUnderline(fieldLocation, fieldSize);
                if (m_fillable)
                {
                  PaintInteractionField(fieldRec, -1);
                }
              }
            }
            else
            {
              if (m_fillable)
              {
                PaintInteractionField(fieldRec, -1);
              }
            }
          }
          else
          {
            // Centres the 3 mm square in the label line above its descent. With label height 5 and
            // descent 1, the box starts 1 below the location, moves up (5 - 1 - 3) / 2 = 0.5, and
            // spans 0.5 to 3.5 of the 0 to 4 band.
            fieldLocation.Y -= (m_labelSize.Height - LabelDescent - s_checkboxDimension) / 2;
            fieldSize = new SizeF(s_checkboxDimension, s_checkboxDimension);
            if (FieldStyle.FieldLineStyle.HasColor)
            {
              PaintBox(fieldLocation, fieldSize);
            }
            if (m_fillable)
            {
              PaintInteractionCheck(
                new RectangleF(fieldLocation.X, fieldLocation.Y, fieldSize.Width, fieldSize.Height));
            }
          }
        }

        // Draw value
        location.Y += m_labelSize.Height - m_labelThinSize.Height + LabelAscent - ValueAscent;
        // The step above moves from the top of the label's last line down by the label ascent and
        // back up by the value ascent, so value and label share a baseline. X stays at the field
        // start because the value's first-line indent skips the label.
        PaintValue(location, valueIndex, maxWidth,stretchToFit);
      }
    }

    /// <summary>
    /// This implementation does nothing
    /// </summary>
    protected virtual void PaintInteractionField(RectangleF rectangle, int maxChars)
    {
    }

    /// <summary>
    /// No-op hook, reached only when fillable is true.
    /// </summary>
    protected virtual void PaintInteractionCheck(RectangleF rectangle)
    {
    }

    /// <summary>
    /// Tiles the entry with CharWidth-wide boxes and drops the remainder: width 22 at typed width
    /// 2.1 gives 10 boxes, with 1 mm left empty.
    /// </summary>
    private void DrawLetterBoxes(PointF location, SizeF size)
    {
      int numberOfBoxes = (int)(size.Width / CharWidth);
      PointF currentLocation = location;
      for (int i = 0; i < numberOfBoxes; i++)
      {
        PaintBox(currentLocation, new SizeF(CharWidth, size.Height));
        if (m_fillable) PaintInteractionField(new RectangleF(currentLocation.X,currentLocation.Y,CharWidth,size.Height),1);
        currentLocation.X += CharWidth;
      }
    }
    #endregion
    #region Helpers

    float CharWidth
    {
      // Typed entries use 2.1 mm letters; any other method uses 5 mm.
      get { return EntryMethod == EntryMethods.Typed ? s_typedWidth : s_handwrittenWidth; }
    }

    float CharHeight
    {
      get
      {
        // Normal fields are 6 mm high for either entry method; checkboxes use the 3 mm square.
        return Field.Type == Field.FieldTypes.Normal ?
          (EntryMethod == EntryMethods.Typed ? s_typedHeight : s_handwrittenHeight) :
          s_checkboxDimension;
      }
    }

    float FieldWidth
    {
      get { return m_fieldWidth; }
    }

    float CalcFieldWidth()
    {
      // Example: a typed field whose FieldLength has Length 10 is 21 mm wide.
      return Field.Type == Field.FieldTypes.Normal ?
        CharWidth * Field.FieldLength.Length :
        s_checkboxDimension;
    }
    #endregion
    #region Static member
    static private Logger g_logger = LogManager.GetLogger(typeof(Painter).FullName);
    #endregion

    #region Static members
    /// <summary>
    /// Sizes in millimetres; typed and handwritten entries differ only in width.
    /// </summary>
    const float s_handwrittenWidth = 5;
    const float s_handwrittenHeight = 6;
    const float s_typedHeight = s_handwrittenHeight;
    const float s_checkboxDimension = 3;
    const float s_typedWidth = 2.1f;
    #endregion
  }
}
