/*
 * Describes how a line is stroked (dash pattern, dash cap and join, colour with transparency,
 * width, radius and optional shaped end caps) and turns that description into a GDI+ Pen.
 * CreatePen reads the fields directly and, for each end with a shape, asks GetCap for a
 * CustomLineCap built from the cap kind and its size. The DashCap setter also drives the line
 * join, and the stored alpha is exposed only as a percentage through Transparency, since Color is
 * excluded from XML.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {

    [Serializable()]
    public class LineStyle : ICloneable {

        #region Enums

        /// <summary>
        /// End shapes; None makes the end follow the dash cap instead of a custom shape.
        /// </summary>
        public enum Caps {
            None,
            FilledArrow,
            Arrow,
            Round,
            Diamond,
            Square
        }

        /// <summary>
        /// GetCap reads these by ordinal, 0 for VerySmall up to 4 for VeryLarge, and grows each cap
        /// shape with it.
        /// </summary>
        public enum CapSize {
            VerySmall,
            Small,
            Medium,
            Large,
            VeryLarge
        }

        #endregion

        #region Constructor

        // Constructors ---------------------------
        public LineStyle() {}

        #endregion

        #region Object Members

        public Object Clone() {
            return VeldaTia.Util.SerializableUtils.Clone(this);
        }

        public override string ToString() {
            return base.ToString() +
                "[DashStyle=" + DashStyle +
                "][DashCap=" + DashCap +
                "][Transparency=" + Transparency +
                "][Color=" + Color +
                "][Width=" + Width +
                "][Radius=" + Radius +
                "][StartCap=" + StartCap +
                "][StartSize=" + StartSize +
                "][EndCap=" + EndCap +
                "][EndSize=" + EndSize +
                "][HasColor=" + HasColor + "]";
        }

        #endregion

        #region Member variables

        // Member variables --------------------------
        private DashStyle m_dashStyle = DashStyle.Solid;
        private DashCap m_dashCap = DashCap.Flat;
        /// <summary>
        /// Has no property of its own; it changes only through the DashCap setter.
        /// </summary>
        private LineJoin m_lineJoin = LineJoin.Miter;
        private Color m_color = Color.Black;
        /// <summary>
        /// With the fields above, a new style draws a solid black line of width 0.5 with flat dash
        /// caps, mitred joins and no shaped ends.
        /// </summary>
        private float m_width = .5F;
        private float m_radius = 0F;
        private Caps m_start = Caps.None;
        private Caps m_end = Caps.None;
        private CapSize m_startSize = CapSize.Medium;
        private CapSize m_endSize = CapSize.Medium;
        private bool m_hasColor;

        #endregion

        #region Methods

        // Methods ------------------------------------------
        public System.Drawing.Pen CreatePen() {
            // The pen takes the full stored colour, alpha included, so Transparency affects
            // drawing even though the Color getter hides it.
            Pen result = new Pen(m_color);
            result.DashStyle = m_dashStyle;
            result.DashCap = m_dashCap;
            result.LineJoin = m_lineJoin;
            result.Width = m_width;
            // An end without a shape reuses the dash cap, cast across enums whose shared names
            // carry equal values, so Flat, Round and Triangle become the LineCap of the same name.
            // A shaped end gets a fresh cap from GetCap, which the using block disposes once the
            // pen has been given it.
            if (m_start == Caps.None)
                result.StartCap = (LineCap) m_dashCap;
            else
                using (CustomLineCap cap = this.CustomStartCap)
                    result.CustomStartCap = cap;
            if (m_end == Caps.None)
                result.EndCap = (LineCap) m_dashCap;
            else
                using (CustomLineCap cap = this.CustomEndCap)
                    result.CustomEndCap = cap;
            return result;
        }
        #endregion

        #region Properties

        // Properties ------------------------------------------
        public DashStyle DashStyle {
            get { return m_dashStyle; }
            set { m_dashStyle = value; }
        }
        /// <summary>
        /// The join is set by casting the same value: Flat (0) gives Miter, Round (2) gives Round
        /// and Triangle (3) gives MiterClipped. Setting DashCap therefore overwrites whatever join
        /// was in place.
        /// </summary>
        public DashCap DashCap{
            get { return m_dashCap; }
            set {
                m_dashCap = value;
                m_lineJoin = (LineJoin) value;
            }
        }
        /// <summary>
        /// Percent transparency from alpha using integer division: alpha 255 gives 0, alpha 0 gives
        /// 100, alpha 128 gives 127*100/255 = 49. Setting 50 stores alpha 50*255/100 = 127, which
        /// reads back as 50. A value outside 0 to 100 yields an alpha outside 0 to 255, and
        /// Color.FromArgb throws ArgumentException.
        /// </summary>
        public int Transparency {
            get { return (255 - m_color.A) * 100 / 255; }
            set { m_color = Color.FromArgb((100 - value) * 255 / 100, m_color.R,
                m_color.G, m_color.B);}
        }
        /// <summary>
        /// Each channel setter keeps the current alpha and the other two channels.
        /// </summary>
        public byte Red {
            get { return m_color.R; }
            set { m_color = Color.FromArgb(m_color.A, value, m_color.G, m_color.B);}
        }
        public byte Green {
            get { return m_color.G; }
            set { m_color = Color.FromArgb(m_color.A, m_color.R, value, m_color.B);}
        }
        public byte Blue {
            get { return m_color.B; }
            set { m_color = Color.FromArgb(m_color.A, m_color.R, m_color.G, value);}
        }
        /// <summary>
        /// Reads as opaque RGB; the setter keeps the stored alpha, so Transparency is unchanged by
        /// assigning a colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Color Color{
            get { return Color.FromArgb(m_color.R, m_color.G, m_color.B); }
            set { m_color = Color.FromArgb(m_color.A, value.R, value.G, value.B);}
        }
        public float Width {
            get { return m_width; }
            set { m_width = value; }
        }
        /// <summary>
        /// Every read builds a new CustomLineCap that the caller must dispose; derived from
        /// StartCap and StartSize, so XML skips it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Drawing2D.CustomLineCap CustomStartCap {
            get { return GetCap(StartCap, StartSize);}
        }
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Drawing2D.CustomLineCap CustomEndCap {
            get { return GetCap(EndCap, EndSize);}
        }
        public float Radius {
            get { return m_radius; }
            set { m_radius = value; }
        }
        public Caps StartCap {
            get { return m_start; }
            set { m_start = value; }
        }
        public Caps EndCap {
            get { return m_end; }
            set { m_end = value; }
        }
        public CapSize StartSize {
            get { return m_startSize; }
            set { m_startSize = value; }
        }
        public CapSize EndSize {
            get { return m_endSize; }
            set { m_endSize = value; }
        }
        public bool HasColor {
            get { return m_hasColor; }
            set { m_hasColor = value; }
        }
        #endregion

        #region Static methods

        // Static methods -------------------------------------
        public static CustomLineCap GetCap(Caps caps, CapSize capSize) {
            // ordinal runs from 0 to 4. Arrows grow by one per step: a FilledArrow is 2 wide and
            // high at VerySmall and 6 at VeryLarge, an open Arrow 5 to 9, so a Medium open arrow
            // is 7 by 7.
            int ordinal = (int) capSize;
            switch (caps) {
                case Caps.FilledArrow:
                    return new AdjustableArrowCap(2+ordinal, 2+ordinal, true);
                case Caps.Arrow:
                    return new AdjustableArrowCap(5+ordinal, 5+ordinal, false);
                case Caps.Round:
                {
                    // A circle centred on the origin with diameter 1.2 + 2*ordinal/3; at Medium
                    // (2) that is about 2.53, starting near -1.27 on both axes. The path serves
                    // only to build the cap and is disposed in finally after the CustomLineCap
                    // constructor returns.
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    path.AddEllipse(-.6F+-ordinal/3F, -.6F+-ordinal/3F, 1.2F+2F*ordinal/3F, 1.2F+2F*ordinal/3F);
                    try {
                        return new CustomLineCap(path, null);
                    }
                    finally {
                        path.Dispose();
                    }
                }
                case Caps.Diamond:
                {
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    // Three sides of a diamond whose corners lie .8 + ordinal/3 from the origin on
                    // each axis; CloseFigure supplies the fourth side.
                    path.AddLine(new PointF(.8F+ordinal/3F, 0), new PointF(0, .8F+ordinal/3F));
                    path.AddLine(new PointF(0, .8F+ordinal/3F), new PointF(-.8F-ordinal/3F, 0));
                    path.AddLine(new PointF(-.8F-ordinal/3F, 0), new PointF(0, -.8F-ordinal/3F));
                    path.CloseFigure();
                    try {
                        return new CustomLineCap(path, null);
                    }
                    finally {
                        path.Dispose();
                    }
                }
                case Caps.Square:
                {
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    // A square centred on the origin with side .8 + 2*ordinal/3, so VerySmall is
                    // .8 across and VeryLarge about 3.47.
                    path.AddRectangle(new RectangleF(-.4F+-ordinal/3F, -.4F+-ordinal/3F, .8F+2F*ordinal/3F, .8F+2F*ordinal/3F));
                    try {
                        return new CustomLineCap(path, null);
                    }
                    finally {
                        path.Dispose();
                    }
                }
                // Reached for None; CreatePen calls GetCap only for ends that have a shape.
                default:
                    return new AdjustableArrowCap(1, 1);
            }
        }
        #endregion
    }
}
