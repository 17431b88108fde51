/*
 * Loads an icon resource by building an Icon from the open file stream.
 */
using System.Drawing;
using System.IO;

namespace VeldaTia.ResXGen.Loaders
{
    public class IconResourceLoader : AbstractResourceLoader
    {
        public override object LoadFromFile(FileStream fs)
        {
            return new Icon(fs);
        }
    }
}
