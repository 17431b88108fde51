/*
 * Turns a list of loaded icons and images into an ImageList and returns its serializable image
 * stream for a resource file.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using NLog;

namespace VeldaTia.ResXGen.Handlers
{
    public class ImageListResourceHandler : IResourceHandler
    {
        #region private static Logger g_logger = LogManager.GetLogger(typeof(ImageListResourceHandler).ToString());
        private static Logger g_logger = LogManager.GetLogger(typeof(ImageListResourceHandler).ToString());
        #endregion private static Logger g_logger = LogManager.GetLogger(typeof(ImageListResourceHandler).ToString());

        #region public object CreateResource(IList values)
        public object CreateResource(IList values)
        {
            ImageList list = new ImageList();
            foreach (object item in values)
            {
                if (item is Icon)
                {
                    list.Images.Add((Icon) item);
                }
                else if (item is Image)
                {
                    // Count covers every entry, nulls and unknown types included, so a lone image
                    // is cut into frames while [image, null] adds the image whole. AddStrip splits
                    // the image by the ImageSize width, 16 by 16 unless changed.
                    if (values.Count > 1)
                    {
                        list.Images.Add((Image) item);
                    }
                    else
                    {
                        list.Images.AddStrip((Image) item);
                    }
                }
                else if (item != null)
                {
                    // Unrecognised and null entries are logged and skipped, so the list can hold
                    // fewer images than values has entries.
                    if (g_logger.IsWarnEnabled)
                    {
                        g_logger.Warn("Not adding unknown item: {0}", item);
                    }
                }
                else
                {
                    g_logger.Warn("Not adding null item.");
                }
            }
            return list.ImageStream;
        }
        #endregion public object CreateResource(IList values)
    }
}
