using System;
using System.Drawing;
using System.IO;

namespace VeldaTia.ResXGen.Loaders {
  /// <summary>
  /// Provides the capability to load Image resources from an IResourceReader.
  /// </summary>
  public class ImageResourceLoader : AbstractResourceLoader {
    // OVERRIDE
    public override object LoadFromFile(FileStream fs) {
      // Read the FileStream into a byte[]
      byte[] bytes = new byte[fs.Length];
      fs.Read(bytes, 0, (int)fs.Length);

      // Convert the bytes into the Image object - basically the first
      // kind of well-known-object we will be able to support.
      MemoryStream stream = new MemoryStream(bytes);
      return Image.FromStream(stream);
    }
  }
}
