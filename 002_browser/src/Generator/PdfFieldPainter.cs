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
        private Drawing m_Drawing;

        public PdfFieldPainter(Drawing drawing, Field field, FieldStyle fieldStyle, Model.Element.EntryMethods defaultEntryMethod, bool fillable)
            : base(field, fieldStyle, defaultEntryMethod, fillable)
        {
            m_Drawing = drawing;
        }

        protected override void PaintLabel(PointF location, float maxWidth, bool stretchToFit)
        {
            ParagraphPainter pp = new ParagraphPainter(m_Drawing, FieldStyle.FontStyle, FieldStyle.ParagraphStyle);
            pp.Draw(Field.Name, location, maxWidth, stretchToFit);
        }

        protected override void PaintValue(PointF location, int valueIndex, float maxWidth, bool stretchToFit)
        {
        }

        #region Helper Methods
        private void PaintBorderlessBackground(PointF location, SizeF size)
        {
            LineStyle borderlessLS = (LineStyle)FieldStyle.FieldLineStyle.Clone();
            borderlessLS.HasColor = false;
            PdfBackPainter pbRnd = new PdfBackPainter(m_Drawing, FieldStyle.FieldFillStyle,
                        borderlessLS);
            pbRnd.Draw(location, size);
        }

        /// <summary>
        /// Paints the underline of field.
        /// </summary>
        protected override void PaintUnderline(PointF location, SizeF size)
        {
            PaintBorderlessBackground(location, size);

            RectangleF rectangle = ConvertRectangle(new RectangleF(location.X, location.Y, size.Width, size.Height));

            Pen pen = CreatePen();
            LineShape line = new LineShape(rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y, pen);
            line.Opacity = PdfBackPainter.TransparencyToOpacity(FieldStyle.FieldLineStyle.Transparency);
            m_Drawing.Shapes.Add(line);
        }

        protected override void PaintInteractionField(RectangleF rectangle, int maxChars)
        {
            if (FieldStyle.FieldFillableStyle.HasColor)
            {
                rectangle = ConvertRectangle(rectangle);
                TextFieldShape tf = new TextFieldShape(rectangle.X, rectangle.Y,
                    rectangle.Width, rectangle.Height, Guid.NewGuid().ToString());
                tf.Font = GetFont(FieldStyle.FieldFillableStyle.Font, FieldStyle.FieldFillableStyle.FontStyle);
                tf.TextColor = FieldStyle.FieldFillableStyle.Color;
                tf.BorderColor = null;
                tf.BackgroundColor = null;
                tf.BorderWidth = 0;
                tf.MaxLength = maxChars;
                m_Drawing.Shapes.Add(tf);
            }
        }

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
                m_Drawing.Shapes.Add(check);
            }
        }

        private RectangleF ConvertRectangle(RectangleF rectangle)
        {
            RectangleF result = new RectangleF((float)Unit.Parse(rectangle.X + "mm").Points,
                (float)(m_Drawing.Height -
                Unit.Parse(rectangle.Y + "mm").Points - Unit.Parse(rectangle.Height + "mm").Points),
                (float)Unit.Parse(rectangle.Width + "mm").Points, (float)Unit.Parse(rectangle.Height + "mm").Points);
            return result;
        }

        public Pen CreatePen()
        {
            Pen pen = new Pen(FieldStyle.FieldLineStyle.Color, Unit.Parse(UnitUtils.PixelToMM(FieldStyle.FieldLineStyle.Width) + "mm").Points);
            pen.Pattern = GetDashPattern(pen.Width);

            return pen;
        }
        #endregion

        #region PenStyles

        private DashPattern GetDashPattern(double width)
        {
            DashPattern result = null;
            switch (FieldStyle.FieldLineStyle.DashStyle)
            {
                case System.Drawing.Drawing2D.DashStyle.Dash:
                    result = DashPattern.Parse(CP(3 * width) + "," + CP(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDot:
                    result = DashPattern.Parse(CP(3 * width) + "," + CP(width) + "," + CP(width) + "," + CP(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.DashDotDot:
                    result = DashPattern.Parse(CP(3 * width) + "," + CP(width) + "," + CP(width) + "," + CP(width) + "," + CP(width) + "," + CP(width));
                    break;
                case System.Drawing.Drawing2D.DashStyle.Dot:
                    result = DashPattern.Parse(CP(width) + "," + CP(width));
                    break;
                default:
                    result = DashPattern.Solid;
                    break;
            }

            return result;
        }

        private int CP(double i)
        {
            return (int)Math.Ceiling(i);
        }
        #endregion

        protected override void PaintBox(PointF location, SizeF size)
        {
            PdfBackPainter pbr = new PdfBackPainter(m_Drawing, FieldStyle.FieldFillStyle,
                    FieldStyle.FieldLineStyle);
            pbr.Draw(location, size);
        }
    }
}
