/*
 * Turns a generator input file, deserialized from XML, into .resx output, binary .resources
 * output, or both. The path-based GenerateResources checks the input, creates output directories
 * and opens a writer for each non-null output path. It then hands the parsed input to the second
 * overload, which asks each resource definition for its named objects through loader and handler
 * tables keyed by type name and adds every object to each open writer. Closing the writers at the
 * end produces the files.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using NLog;

using VeldaTia.ResXGen.Loaders;
using VeldaTia.ResXGen.Handlers;

namespace VeldaTia.ResXGen {
	/// <summary>
	/// Generates .resx and .resources files from a resource generator input file.
/// </summary>
	public class ResXGenerator
	{
		private static Logger g_logger = LogManager.GetLogger(typeof(ResXGenerator).FullName);

		/// <summary>
		/// Registers the built-in loaders under full type names such as System.Drawing.Bitmap, plus
		/// the short alias "string", and a handler for ImageList. Static field initializers run
		/// before this body, so both tables already exist here.
		/// </summary>
		static ResXGenerator() {
			g_baseResourceLoadersByType[typeof(string).ToString()] = new StringResourceLoader();
			g_baseResourceLoadersByType["string"] = new StringResourceLoader();
			g_baseResourceLoadersByType[typeof(Icon).ToString()] = new IconResourceLoader();
			g_baseResourceLoadersByType[typeof(Image).ToString()] = new ImageResourceLoader();
			g_baseResourceLoadersByType[typeof(Bitmap).ToString()] = new BitmapResourceLoader();
			g_baseResourceLoadersByType[typeof(System.Drawing.Imaging.Metafile).ToString()] = new MetafileResourceLoader();

			g_baseResourceHandlersByType[typeof(ImageList).ToString()] = new ImageListResourceHandler();
		}

		private static IDictionary g_baseResourceLoadersByType = new Hashtable();
		private static IDictionary g_baseResourceHandlersByType = new Hashtable();

		//--------------------------------------------------------------------

        public void GenerateResources(string inputPath, string resXPath, string resourcePath)
        {
            // The message names only the outputs that are set. With only resXPath it reads "... to
            // 'a.resx'...", and with both paths it reads "... to 'a.resx' and 'b.resources'...".
            if (g_logger.IsInfoEnabled)
                g_logger.Info("Generating resources from '{0}' to " +
                    (resXPath == null ? "" : "'{1}'") +
                    (resXPath == null || resourcePath == null ? "" : " and ") +
                    (resourcePath == null ? "" : "'{2}'") +
                    "...", inputPath, resXPath, resourcePath);

            if (!File.Exists(inputPath))
            {
                g_logger.Error("File '{0}' does not exist.", inputPath);
                return;
            }

            // Grab the parent directory of the input file to use as the base from which
            // all relative paths are resolved.

            DirectoryInfo inputDirectory = Directory.GetParent(inputPath);

            // ...and make sure the parent directories of the output files exist.

            if (resXPath != null)
            {
                // Each output is optional, and a null path gets no writer below. Missing parent
                // directories are created so the writers can create their files.
                DirectoryInfo resXDirectory = Directory.GetParent(resXPath);
                if (!resXDirectory.Exists)
                    resXDirectory.Create();
            }

            if (resourcePath != null)
            {
                DirectoryInfo resourceDirectory = Directory.GetParent(resourcePath);
                if (!resourceDirectory.Exists)
                    resourceDirectory.Create();
            }

            if (g_logger.IsDebugEnabled)
                g_logger.Debug("Loading input file '{0}'...", inputPath);

            ResXGeneratorInput genInput = LoadResXGeneratorInput(inputPath);

            if (g_logger.IsDebugEnabled)
                g_logger.Debug("Writing resX file '{0}'...", resXPath);

            ResXResourceWriter resXWriter =
                resXPath != null ? new ResXResourceWriter(resXPath) : null;

            ResourceWriter resourceWriter =
                resourcePath != null ? new ResourceWriter(resourcePath) : null;

            // Closing a writer is what generates its file. The finally block therefore releases
            // the files and writes out what was added, even when generation throws part way.
            try
            {
                GenerateResources(genInput, resXWriter, resourceWriter,
                    inputDirectory.FullName);
            }
            finally
            {
                if (resXWriter != null) resXWriter.Close();
                if (resourceWriter != null) resourceWriter.Close();
            }

            g_logger.Info("Done.");
        }

        //--------------------------------------------------------------------

        public void GenerateResources(ResXGeneratorInput genInput,
            ResXResourceWriter resXWriter, ResourceWriter resourceWriter, string baseDir)
        {
            // Both tables are copied on each call, so entries added during this run never reach
            // the shared static tables that later runs use.
            IDictionary resourceLoadersByType = new Hashtable(g_baseResourceLoadersByType);
            IDictionary resourceHandlersByType = new Hashtable(g_baseResourceHandlersByType);

            foreach (IResourceDef resDef in genInput.ResourceDefs)
            {
                if (g_logger.IsDebugEnabled)
                    g_logger.Debug("Adding resource definition: {0}...", resDef);

                // A definition with no name is logged and skipped. A null result from GetData is
                // also skipped, so one failed definition does not stop the run.
                if (resDef.Name == null || resDef.Name == "")
                {
                    g_logger.Error("Found a resource definition with no name.");
                    continue;
                }

                IDictionary resData = resDef.GetData(
                    resourceLoadersByType, resourceHandlersByType, baseDir);
                if (resData == null)
                    continue;

                // One definition may produce several named objects, and each one goes to every
                // open writer under its own name.
                foreach (string name in resData.Keys)
                {
                    object obj = resData[name];

                    if (resXWriter != null)
                        resXWriter.AddResource(name, obj);

                    if (resourceWriter != null)
                        resourceWriter.AddResource(name, obj);
                }
            }
        }

		//--------------------------------------------------------------------

		public ResXGeneratorInput LoadResXGeneratorInput(string inputPath) {
			ResXGeneratorInput input;

			// The stream is closed in finally, so the file handle is released even when the XML
			// fails to deserialize.
			Stream stream = File.OpenRead(inputPath);
			try {
				input = LoadResXGeneratorInput(stream);
			}
			finally {
				stream.Close();
			}
			return input;
		}

		//--------------------------------------------------------------------

		public ResXGeneratorInput LoadResXGeneratorInput(Stream stream) {
			// XML that is malformed or does not match ResXGeneratorInput makes Deserialize throw
			// InvalidOperationException, which reaches the caller.
			XmlSerializer serializer = new XmlSerializer(typeof(ResXGeneratorInput));
			return (ResXGeneratorInput) serializer.Deserialize(stream);
		}

		//--------------------------------------------------------------------

		public ResXGeneratorInput LoadResXGeneratorInput(TextReader reader) {
			XmlSerializer serializer = new XmlSerializer(typeof(ResXGeneratorInput));
			return (ResXGeneratorInput) serializer.Deserialize(reader);
		}

		//--------------------------------------------------------------------

		public ResXGeneratorInput LoadResXGeneratorInput(XmlReader xmlReader) {
			XmlSerializer serializer = new XmlSerializer(typeof(ResXGeneratorInput));
			return (ResXGeneratorInput) serializer.Deserialize(xmlReader);
		}
	}
}
