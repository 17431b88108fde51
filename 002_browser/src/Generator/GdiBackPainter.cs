using System.Drawing;
using System.Drawing.Drawing2D;
using VeldaTia.FormBuilder.Model.Themes;

namespace VeldaTia.FormBuilder.Generator
{
    /// <summary>
    /// Generates back graphics objects by means of GDI+.
    /// </summary>
    public class GdiBackPainter : AbstractBackPainter
    {
        private Graphics m_graphics = null;

        /// <summary>
        /// Creates a new back painter.
        /// </summary>
        /// <param name="graphics">The graphics object to paint to.</param>
        /// <param name="fillStyle">The fill style.</param>
        /// <param name="lineStyle">The line style.</param>
        public GdiBackPainter(Graphics graphics, FillStyle fillStyle, LineStyle lineStyle)
            : base(fillStyle, lineStyle)
        {
            m_graphics = graphics;

            // Switching to millimetres changes the caller's Graphics and is never restored, so
            // every coordinate, size and radius passed to this painter is taken as millimetres.
            Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            Graphics.PageUnit = GraphicsUnit.Millimeter;
            Graphics.PageScale = 1;
        }

        /// <summary>
        /// Gets the graphics object.
        /// </summary>
        protected Graphics Graphics { get { return m_graphics; } }

        /// <summary>
        /// Implements the paint shadow operation by using GDI+.
        /// </summary>
        /// <param name="shadowRectangle">The rectangle of the shadow.</param>
        /// <param name="radius">The corner radius.</param>
        protected override void PaintShadow(RectangleF shadowRectangle, float radius)
        {
            // The brush is created per call and disposed here, so nothing GDI+ outlives the paint
            // operation.
            using (Brush brush = FillStyle.ShadowPattern.CreateFillBrush())
            {
                // Only a positive radius gives rounded corners; zero or a negative radius falls
                // back to a plain rectangle.
                if (radius > 0)
                {
                    FillRoundRectangle(brush, shadowRectangle, radius);
                }
                else
                {
                    Graphics.FillRectangle(brush, shadowRectangle);
                }
            }
        }

        /// <summary>
        /// Implements the paint fill operation by using GDI+.
        /// </summary>
        /// <param name="fillRectangle">The rectangle of the fill.</param>
        /// <param name="radius">The corner radius.</param>
        protected override void PaintFill(RectangleF fillRectangle, float radius)
        {
            using (Brush brush = FillStyle.FillPattern.CreateFillBrush())
            {
                if (radius > 0)
                {
                    FillRoundRectangle(brush, fillRectangle, radius);
                }
                else
                {
                    Graphics.FillRectangle(brush, fillRectangle);
                }
            }
        }

        /// <summary>
        /// Implements the paint line operation by using GDI+.
        /// </summary>
        /// <param name="fillRectangle">The rectangle of the line.</param>
        /// <param name="radius">The corner radius.</param>
        protected override void PaintLine(RectangleF fillRectangle, float radius)
        {
            using (Pen pen = LineStyle.CreatePen())
            {
                // LineStyle widths are treated as pixels, but the page unit is millimetres, so
                // without this conversion a 1 pixel line would be drawn 1 mm wide.
                pen.Width = UnitUtils.PixelToMM(pen.Width);

                if (radius > 0)
                {
                    DrawRoundRectangle(pen, fillRectangle, radius);
                }
                else
                {
                    Graphics.DrawRectangle(pen, fillRectangle.X, fillRectangle.Y, fillRectangle.Width, fillRectangle.Height);
                }
            }
        }

        /// <summary>
        /// Implements drawing a line using the specified coordinates.
        /// </summary>
        /// <param name="x1">The X coordinate of the start point.</param>
        /// <param name="y1">The Y coordinate of the start point.</param>
        /// <param name="x2">The X coordinate of the end point.</param>
        /// <param name="y2">The Y coordinate of the end point.</param>
        public override void DrawLine(float x1, float y1, float x2, float y2)
        {
            using (Pen pen = LineStyle.CreatePen())
            {
                // Same pixel to millimetre conversion as in PaintLine, so lines and borders keep
                // matching widths.
                pen.Width = UnitUtils.PixelToMM(pen.Width);
                Graphics.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        private void FillRoundRectangle(Brush brush, RectangleF rect, float radius)
        {
            // The path is built per call and disposed right after filling, so no path is shared
            // between calls.
            using (GraphicsPath path = CreateRoundRectanglePath(rect, radius))
            {
                Graphics.FillPath(brush, path);
            }
        }

        private void DrawRoundRectangle(Pen pen, RectangleF rect, float radius)
        {
            using (GraphicsPath path = CreateRoundRectanglePath(rect, radius))
            {
                Graphics.DrawPath(pen, path);
            }
        }
    }
}
