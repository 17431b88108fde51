using System.IO;

namespace VeldaTia.ResXGen.Loaders
{
    public class StringResourceLoader : AbstractResourceLoader
    {
        // Need to read into a string and return, otherwise FileStream gets
        // closed after we return from here and the return object is null
        public override object LoadFromFile(FileStream fs)
        {
            // StreamReader detects a byte order mark and otherwise decodes as UTF-8.
            StreamReader reader = new StreamReader(fs);
            return reader.ReadToEnd();
        }
    }
}
