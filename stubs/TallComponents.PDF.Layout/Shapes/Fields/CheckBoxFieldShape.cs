// Replacement for the commercial TallComponents PDF Layout library (not available here):
// a small stand-in of our own with only the members FormBuilder calls; PDFsharp does the real work.
using PdfSharp.Pdf;

namespace TallComponents.PDF.Layout.Shapes.Fields
{
    /// <summary>A check box field.</summary>
    public class CheckBoxFieldShape : FieldShape
    {
        public CheckBoxFieldShape(double x, double y, double width, double height, string name)
            : base(x, y, width, height, name)
        {
        }

        protected override void AddFieldEntries(PdfDictionary field)
        {
            field.Elements["/FT"] = new PdfName("/Btn");
            field.Elements["/V"] = new PdfName("/Off");
            field.Elements["/AS"] = new PdfName("/Off");
            field.Elements["/DA"] = new PdfString("/ZaDb 0 Tf " + ColorOperator);
            field.Elements.GetDictionary("/MK").Elements["/CA"] = new PdfString("4");
        }
    }
}
