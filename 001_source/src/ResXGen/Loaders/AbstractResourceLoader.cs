using System;
using System.IO;

namespace VeldaTia.ResXGen.Loaders {
  /// <summary>
  /// Provides an abstract way for ResourceLoaders to be implemented. This is useful ONLY when loading
  /// applications from a file -- it is invalid for use with embedded resources.
  /// </summary>
  public abstract class AbstractResourceLoader : IResourceLoader {
    // ABSTRACT OUT
    public abstract Object LoadFromFile(FileStream fs);

    /// <summary>
    /// Opens the file read-only and always closes it, even if the stream overload throws. The
    /// result must not need the stream afterwards.
    /// </summary>
    public virtual Object LoadFromFile(string fileName) {
      // Create the FileStream
      FileStream fs = File.OpenRead(fileName);
      try {
        // Load from that FileStream
        Object obj = this.LoadFromFile(fs);

        // Done
        return obj;
      } finally {
        // Make sure to close the original FileStream
        fs.Close();
      }
    }
  }
}
