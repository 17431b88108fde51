/*
 * Enumerations for horizontal and vertical placement, with Justified offered only horizontally.
 */
namespace VeldaTia.FormBuilder.Model.Themes {
    public enum HorizontalAlignment {
        Left,
        Center,
        Right,
        Justified
    }
    public enum VerticalAlignment {
        Top,
        Middle,
        Bottom
    }
}
