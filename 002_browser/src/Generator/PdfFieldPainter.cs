/*
 * Renders a form field's label, box, underline and fillable widgets onto a PDF Drawing by
 * overriding the paint hooks of AbstractFieldPainter. Callers pass positions in millimetres with
 * the origin at the top left. ConvertRectangle turns these into points measured up from the
 * drawing's bottom edge before shapes are added to m_drawing.Shapes. Colours, widths and dash
 * styles come from the FieldStyle held by the base class, and CreatePen with GetDashPattern turns
 * the line style into a pen. Interactive text and check fields are added only when the fillable
 * style has a colour.
 */
using System;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.FormBuilder.Model;
using VeldaTia.Model;
using System.Drawing;
using TallComponents.PDF.Layout;
using TallComponents.PDF.Layout.Paragraphs;
using TallComponents.PDF.Layout.Pens;
using TallComponents.PDF.Layout.Shapes;
using TallComponents.PDF.Layout.Shapes.Fields;
using Pen = TallComponents.PDF.Layout.Pens.Pen;

namespace VeldaTia.FormBuilder.Generator
{
    public class PdfFieldPainter : AbstractFieldPainter
    {        
        /// <summary>
        /// Target for every shape and painter created here; its Height is used to flip Y
        /// coordinates into PDF space.
        /// </summary>
        private Drawing m_drawing;

        public PdfFieldPainter(Drawing drawing, Field field, FieldStyle fieldStyle, Model.Element.EntryMethods defaultEntryMethod, bool fillable)
            : base(field, fieldStyle, defaultEntryMethod, fillable)
        {
            m_drawing = drawing;
        }

        protected override void PaintLabel(PointF location, float maxWidth, bool stretchToFit)
        {
            // The label text is the field's Name, drawn with the field style's font and paragraph
            // settings.
            ParagraphPainter labelParagraphPainter = new ParagraphPainter(m_drawing, FieldStyle.FontStyle, FieldStyle.ParagraphStyle);
            labelParagraphPainter.Draw(Field.Name, location, maxWidth, stretchToFit);
        }

        protected override void PaintValue(PointF location, int valueIndex, float maxWidth, bool stretchToFit)
        {
        }

        #region Helper Methods
        /// <summary>
        /// Fills the area with the field's fill style but no visible border. HasColor is turned off
        /// on a Clone() of the line style rather than on FieldStyle.FieldLineStyle itself, and that
        /// clone is handed to PdfBackPainter.
        /// </summary>
        private void PaintBorderlessBackground(PointF location, SizeF size)
        {
            LineStyle borderlessLineStyle = (LineStyle)FieldStyle.FieldLineStyle.Clone();
            borderlessLineStyle.HasColor = false;
            PdfBackPainter backPainter = new PdfBackPainter(m_drawing, FieldStyle.FieldFillStyle,
                        borderlessLineStyle);
            backPainter.Draw(location, size);
        }

        /// <summary>
        /// Paints the underline of field.
        /// </summary>
        protected override void PaintUnderline(PointF location, SizeF size)
        {
            // The background shapes are added to m_drawing.Shapes before the line, so the line
            // follows them in the shape list.
            PaintBorderlessBackground(location, size);

            // After conversion, rectangle.Y is the field's bottom edge in points, so the line
            // below runs along the bottom of the field.
            RectangleF rectangle = ConvertRectangle(new RectangleF(location.X, location.Y, size.Width, size.Height));

            Pen pen = CreatePen();
            LineShape line = new LineShape(rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y, pen);
            // Uses the same transparency-to-opacity conversion as PdfBackPainter, so the underline
            // matches box borders.
            line.Opacity = PdfBackPainter.TransparencyToOpacity(FieldStyle.FieldLineStyle.Transparency);
            m_drawing.Shapes.Add(line);
        }

        /// <summary>
        /// maxChars becomes the widget's MaxLength. A new Guid gives each widget a distinct field
        /// name. Border and background are cleared, so only typed text shows over whatever was
        /// painted beneath.
        /// </summary>
        protected override void PaintInteractionField(RectangleF rectangle, int maxChars)
        {
            // When the fillable style has no colour, nothing is added and the field stays
            // non-interactive.
            if (FieldStyle.FieldFillableStyle.HasColor)
            {
                rectangle = ConvertRectangle(rectangle);
                TextFieldShape textField = new TextFieldShape(rectangle.X, rectangle.Y,
                    rectangle.Width, rectangle.Height, Guid.NewGuid().ToString());
                textField.Font = GetFont(FieldStyle.FieldFillableStyle.Font, FieldStyle.FieldFillableStyle.FontStyle);
                textField.TextColor = FieldStyle.FieldFillableStyle.Color;
                textField.BorderColor = null;
                textField.BackgroundColor = null;
                textField.BorderWidth = 0;
                textField.MaxLength = maxChars;
                m_drawing.Shapes.Add(textField);
            }
        }

        /// <summary>
        /// Same pattern as PaintInteractionField: a uniquely named, frameless check box, added only
        /// when the fillable style has a colour.
        /// </summary>
        protected override void PaintInteractionCheck(RectangleF rectangle)
        {
            if (FieldStyle.FieldFillableStyle.HasColor)
            {
                rectangle = ConvertRectangle(rectangle);
                CheckBoxFieldShape check = new CheckBoxFieldShape(rectangle.X, rectangle.Y,
                    rectangle.Width, rectangle.Height, Guid.NewGuid().ToString());
                check.TextColor = FieldStyle.FieldFillableStyle.Color;
                check.BorderColor = null;
                check.BackgroundColor = null;
                check.BorderWidth = 0;
                m_drawing.Shapes.Add(check);
            }
        }

        /// <summary>
        /// Converts millimetres to points and flips the origin. Y becomes drawing height minus top
        /// minus height. Example: drawing height 842pt, Y 10mm (28.35pt), height 5mm (14.17pt)
        /// gives Y ≈ 799.48pt.
        /// </summary>
        private RectangleF ConvertRectangle(RectangleF rectangle)
        {
            return new RectangleF((float)Unit.Parse(rectangle.X + "mm").Points,
                (float)(m_drawing.Height -
                Unit.Parse(rectangle.Y + "mm").Points - Unit.Parse(rectangle.Height + "mm").Points),
                (float)Unit.Parse(rectangle.Width + "mm").Points, (float)Unit.Parse(rectangle.Height + "mm").Points);
        }

        /// <summary>
        /// FieldLineStyle.Width is treated as pixels, converted to millimetres and then to points.
        /// The dash pattern is scaled from that point width.
        /// </summary>
        public Pen CreatePen()
        {
            Pen pen = new Pen(FieldStyle.FieldLineStyle.Color, Unit.Parse(UnitUtils.PixelToMM(FieldStyle.FieldLineStyle.Width) + "mm").Points);
            pen.Pattern = GetDashPattern(pen.Width);

            return pen;
        }
        #endregion

        #region PenStyles

        /// <summary>
        /// Dash segment lengths are multiples of the pen width, rounded up to whole numbers.
        /// Example: width 1.5 gives Dash "5,2" and Dot "2,2". Any style not listed, including
        /// Solid, falls back to a solid line.
        /// </summary>
        private DashPattern GetDashPattern(double width)
        {
            DashPattern result = null;
            switch (FieldStyle.FieldLineStyle.DashStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    result = DashPattern.Parse(RoundUp(3 * width) + "," + RoundUp(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    result = DashPattern.Parse(RoundUp(3 * width) + "," + RoundUp(width) + "," + RoundUp(width) + "," + RoundUp(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    result = DashPattern.Parse(RoundUp(3 * width) + "," + RoundUp(width) + "," + RoundUp(width) + "," + RoundUp(width) + "," + RoundUp(width) + "," + RoundUp(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.Dot:
                    result = DashPattern.Parse(RoundUp(width) + "," + RoundUp(width));
                    break;
                default:
                    result = DashPattern.Solid;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Rounds toward positive infinity before truncating. Examples: 0.2 gives 1 and 4.0 gives
        /// 4.
        /// </summary>
        private int RoundUp(double i)
        {
            return (int)Math.Ceiling(i);
        }
        #endregion

        /// <summary>
        /// Unlike PaintBorderlessBackground, the box is drawn with the line style unchanged, so its
        /// border shows.
        /// </summary>
        protected override void PaintBox(PointF location, SizeF size)
        {
            PdfBackPainter backPainter = new PdfBackPainter(m_drawing, FieldStyle.FieldFillStyle,
                    FieldStyle.FieldLineStyle);
            backPainter.Draw(location, size);
        }
    }
}
