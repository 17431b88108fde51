// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using System.Drawing;
using System.Globalization;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;

namespace TallComponents.PDF.Layout.Shapes.Fields
{
    /// <summary>
    /// An interactive form field: a widget annotation on the page, listed in the
    /// document's AcroForm.
    /// </summary>
    public abstract class FieldShape : Shape
    {
        private readonly double m_x, m_y, m_width, m_height;
        private readonly string m_name;
        private Color? m_textColor = Color.Black;
        private Color? m_borderColor;
        private Color? m_backgroundColor;
        private double m_borderWidth;

        /// <param name="x">left edge</param>
        /// <param name="y">bottom edge</param>
        /// <param name="name">the field's unique name</param>
        protected FieldShape(double x, double y, double width, double height, string name)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
            m_name = name;
        }

        public Color? TextColor
        {
            get { return m_textColor; }
            set { m_textColor = value; }
        }

        public Color? BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }

        public Color? BackgroundColor
        {
            get { return m_backgroundColor; }
            set { m_backgroundColor = value; }
        }

        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { m_borderWidth = value; }
        }

        /// <summary>Fills in the entries particular to the kind of field.</summary>
        protected abstract void AddFieldEntries(PdfDictionary field);

        internal override void Render(RenderContext context)
        {
            PdfDocument document = context.Document;
            PdfDictionary field = new PdfDictionary(document);
            field.Elements["/Type"] = new PdfName("/Annot");
            field.Elements["/Subtype"] = new PdfName("/Widget");
            field.Elements["/T"] = new PdfString(m_name);
            field.Elements["/F"] = new PdfInteger(4); // printable
            field.Elements["/P"] = context.Page.Reference;
            PdfArray rect = new PdfArray(document);
            // the page's coordinates are those of the drawing
            foreach (double value in new double[] { m_x, m_y, m_x + m_width, m_y + m_height })
            {
                rect.Elements.Add(new PdfReal(value));
            }
            field.Elements["/Rect"] = rect;

            PdfDictionary border = new PdfDictionary(document);
            border.Elements["/W"] = new PdfReal(m_borderWidth);
            field.Elements["/BS"] = border;
            PdfDictionary appearance = new PdfDictionary(document);
            if (m_borderColor.HasValue) appearance.Elements["/BC"] = ColorArray(document, m_borderColor.Value);
            if (m_backgroundColor.HasValue) appearance.Elements["/BG"] = ColorArray(document, m_backgroundColor.Value);
            field.Elements["/MK"] = appearance;
            AddFieldEntries(field);
            document.Internals.AddObject(field);

            PdfArray annotations = context.Page.Elements.GetArray("/Annots");
            if (annotations == null)
            {
                annotations = new PdfArray(document);
                context.Page.Elements["/Annots"] = annotations;
            }
            annotations.Elements.Add(field.Reference);
            AcroFormFields(document).Elements.Add(field.Reference);
        }

        /// <summary>The "set text colour" operator for the field's default appearance.</summary>
        protected string ColorOperator
        {
            get
            {
                Color color = m_textColor.HasValue ? m_textColor.Value : Color.Black;
                return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###} rg",
                    color.R / 255.0, color.G / 255.0, color.B / 255.0);
            }
        }

        private static PdfArray ColorArray(PdfDocument document, Color color)
        {
            PdfArray array = new PdfArray(document);
            array.Elements.Add(new PdfReal(color.R / 255.0));
            array.Elements.Add(new PdfReal(color.G / 255.0));
            array.Elements.Add(new PdfReal(color.B / 255.0));
            return array;
        }

        private static PdfArray AcroFormFields(PdfDocument document)
        {
            PdfDictionary catalog = document.Internals.Catalog;
            PdfDictionary acroForm = catalog.Elements.GetDictionary("/AcroForm");
            if (acroForm == null)
            {
                acroForm = new PdfDictionary(document);
                acroForm.Elements["/Fields"] = new PdfArray(document);
                acroForm.Elements["/NeedAppearances"] = new PdfBoolean(true);
                acroForm.Elements["/DA"] = new PdfString("/Helv 0 Tf 0 g");
                PdfDictionary helvetica = new PdfDictionary(document);
                helvetica.Elements["/Type"] = new PdfName("/Font");
                helvetica.Elements["/Subtype"] = new PdfName("/Type1");
                helvetica.Elements["/BaseFont"] = new PdfName("/Helvetica");
                PdfDictionary zapf = new PdfDictionary(document);
                zapf.Elements["/Type"] = new PdfName("/Font");
                zapf.Elements["/Subtype"] = new PdfName("/Type1");
                zapf.Elements["/BaseFont"] = new PdfName("/ZapfDingbats");
                PdfDictionary fonts = new PdfDictionary(document);
                fonts.Elements["/Helv"] = helvetica;
                fonts.Elements["/ZaDb"] = zapf;
                PdfDictionary resources = new PdfDictionary(document);
                resources.Elements["/Font"] = fonts;
                acroForm.Elements["/DR"] = resources;
                document.Internals.AddObject(acroForm);
                catalog.Elements["/AcroForm"] = acroForm.Reference;
            }
            return acroForm.Elements.GetArray("/Fields");
        }
    }
}
