using System.Drawing.Imaging;
using System.IO;

namespace VeldaTia.ResXGen.Loaders {
    /// <summary>
///Creates a Metafile from a file stream.
    /// </summary>
    public class MetafileResourceLoader : AbstractResourceLoader
    {
        public override object LoadFromFile(FileStream fs)
        {
            // The metafile is read straight from the caller's stream, with no in-memory copy.
            return new Metafile(fs);
        }
    }
}
