/*
 * A style that adds no members of its own beyond reporting Picture as its style type.
 */
namespace VeldaTia.FormBuilder.Model.Themes {
    using System;
    
    [Serializable()]
    public class PictureStyle : Style {
        
        public override Style.Types Type {
            get {
                return Style.Types.Picture;
            }
        }
        
        public PictureStyle() {
        }
    }
}
