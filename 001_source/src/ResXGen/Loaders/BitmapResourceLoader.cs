using System.Drawing;
using System.IO;

namespace VeldaTia.ResXGen.Loaders {
    /// <summary>
/// Creates a Bitmap from a file stream.
/// </summary>
    public class BitmapResourceLoader : AbstractResourceLoader
    {
        public override object LoadFromFile(FileStream fs)
        {

            // The file contents are read into a buffer and the bitmap is created
            // from an in-memory stream.
            int imageByteCount = (int)fs.Length;
            byte[] imageBuffer = new byte[imageByteCount];
            fs.Read(imageBuffer, 0, imageByteCount);

            // GDI+ needs a bitmap's source stream for the bitmap's whole lifetime. Copying into
            // memory lets the file stream be closed without breaking the bitmap.
            MemoryStream ms = new MemoryStream(imageBuffer);
            return new Bitmap(ms);
        }
    }
}
