/*
 * Plain value types that hold the position, size, colours, font and text for a splash-screen label
 * and a gradient progress bar. Their public fields suit XML serialization.
 */
using System.Xml.Serialization;
using System.Drawing;


namespace VeldaTia.Forms.SplashScreen
{
    public struct LabelConfig
    {
        public Point location;
        public XmlFont font;
        public XmlColor background;
        public XmlColor foreground;
        public Size size;
        public string text;
    }


    public struct ProgressBarConfig
    {
        public Point location;
        public XmlColor background;
        public XmlColor leftGradient;
        public XmlColor rightGradient;
        public string name;
        public Size size;
    }
}
