// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using PdfSharp.Pdf;
using Font = TallComponents.PDF.Layout.Fonts.Font;

namespace TallComponents.PDF.Layout.Shapes.Fields
{
    /// <summary>A text field.</summary>
    public class TextFieldShape : FieldShape
    {
        private Font m_font = Font.Helvetica;
        private int m_maxLength = -1;

        public TextFieldShape(double x, double y, double width, double height, string name)
            : base(x, y, width, height, name)
        {
        }

        public Font Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        /// <summary>The most characters the field takes; 0 or less for no limit.</summary>
        public int MaxLength
        {
            get { return m_maxLength; }
            set { m_maxLength = value; }
        }

        protected override void AddFieldEntries(PdfDictionary field)
        {
            field.Elements["/FT"] = new PdfName("/Tx");
            field.Elements["/V"] = new PdfString("");
            field.Elements["/DA"] = new PdfString("/Helv 0 Tf " + ColorOperator);
            if (m_maxLength > 0)
            {
                field.Elements["/MaxLen"] = new PdfInteger(m_maxLength);
            }
        }
    }
}
