/*
 * Built from a guid and a font style, it holds its own copy of that font style, sets the
 * paragraph, fill and border styles to null and links to the style with that guid as its parent.
 */
namespace VeldaTia.FormBuilder.Model.Themes {
    using System;
    using System.Drawing;
    
    [Serializable()]
    public class InlineTextStyle : Style {
        
        public InlineTextStyle() {
        }
        
        public InlineTextStyle(Guid guid, FontStyle fontStyle) {
            base.FontStyle = ((FontStyle)(fontStyle.Clone()));
            base.ParagraphStyle = null;
            base.FillStyle = null;
            base.BorderStyle = null;
            this.ParentGuid = guid;
        }
        
        public override object Clone() {
            // MemberwiseClone shares the font style object, so it is cloned again to keep edits to
            // the copy apart from this style.
            InlineTextStyle ret = ((InlineTextStyle)(this.MemberwiseClone()));
            ret.FontStyle = ((FontStyle)(this.FontStyle.Clone()));
            return ret;
        }
        
        public override Style.Types Type {
            get {
                return Style.Types.InlineText;
            }
        }
    }
}
