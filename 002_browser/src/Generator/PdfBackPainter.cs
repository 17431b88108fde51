/*
 * Paints an element's shadow, fill and border, and single lines, as shapes on a PDF drawing. Input
 * arrives in millimetres with y growing downward. Each value becomes points, and each y is flipped
 * against the drawing's height because the drawing's origin is at the lower left. Fill colour and
 * opacity come from the fill style's patterns, and pens and line opacity come from the line style.
 */
using System;
using System.Drawing;
using VeldaTia.FormBuilder.Model.Themes;
using TallComponents.PDF.Layout;
using TallComponents.PDF.Layout.Paragraphs;
using TallComponents.PDF.Layout.Pens;
using TallComponents.PDF.Layout.Shapes;
using Pen = TallComponents.PDF.Layout.Pens.Pen;

namespace VeldaTia.FormBuilder.Generator
{
    /// <summary>
    /// Paints the background of an element into a PDF drawing.
    /// </summary>
    public class PdfBackPainter : AbstractBackPainter
    {
        private Drawing m_drawing;

        public PdfBackPainter(Drawing drawing, FillStyle fillStyle, LineStyle lineStyle)
            : base(fillStyle, lineStyle)
        {
            m_drawing = drawing;
        }

        /// <summary>
        /// Converts a transparency in percent (0-100) to an opacity (0-255).
        /// </summary>
        public static int TransparencyToOpacity(int transparency)
        {
            // Clamps to 0-100 first, then scales with integer division: 40 gives 60 * 255 / 100 =
            // 153, 0 gives 255, and 150 or more gives 0.
            return (100 - Math.Max(0, Math.Min(100, transparency))) * 255 / 100;
        }

        protected override void PaintShadow(RectangleF shadowRectangle, float radius)
        {
            AddRectangle(shadowRectangle, radius, null, FillStyle.ShadowPattern);
        }

        protected override void PaintFill(RectangleF fillRectangle, float radius)
        {
            AddRectangle(fillRectangle, radius, null, FillStyle.FillPattern);
        }

        protected override void PaintLine(RectangleF fillRectangle, float radius)
        {
            // The border gets a pen but no fill pattern, so its opacity is set here from the line
            // style rather than in AddRectangle.
            RectangleShape shape = AddRectangle(fillRectangle, radius, CreatePen(), null);
            shape.Opacity = TransparencyToOpacity(LineStyle.Transparency);
        }

        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            LineShape line = new LineShape(Points(x1), m_drawing.Height - Points(y1), Points(x2), m_drawing.Height - Points(y2), CreatePen());
            line.Opacity = TransparencyToOpacity(LineStyle.Transparency);
            m_drawing.Shapes.Add(line);
        }

        private RectangleShape AddRectangle(RectangleF rectangle, float radius, Pen pen, PatternStyle pattern)
        {
            // Bottom is Y + Height in the downward input, so the drawing's height minus it gives
            // the rectangle's lower edge in the drawing.
            RectangleShape shape = new RectangleShape(Points(rectangle.X), m_drawing.Height - Points(rectangle.Bottom),
                Points(rectangle.Width), Points(rectangle.Height));
            shape.Radius = Points(radius);
            shape.Pen = pen;
            if (pattern != null)
            {
                shape.FillColor = pattern.FillColor;
                shape.Opacity = TransparencyToOpacity(pattern.Transparency);
            }
            m_drawing.Shapes.Add(shape);
            return shape;
        }

        private Pen CreatePen()
        {
            return new Pen(LineStyle.Color, Points(UnitUtils.PixelToMM(LineStyle.Width)));
        }

        private static double Points(float mm)
        {
            // For example, 25.4 mm yields 72 points.
            return Unit.Parse(mm + "mm").Points;
        }
    }
}
