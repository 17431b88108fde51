/*
 * Defines resource building. A handler turns a list of values into one resource, and a loader
 * reads a resource from a stream or a file path.
 */
using System;
using System.Collections;
using System.IO;
using System.Resources;
using System.Xml.Schema;



namespace VeldaTia.ResXGen
{
    public interface IResourceHandler
    {
        object CreateResource(IList values);
    }


    public interface IResourceLoader
    {
        object LoadFromFile(FileStream fs);
        object LoadFromFile(string fileName);
    }


    public interface IResourceDef
    {
        string Name
        {
            get;
            set;
        }
        
        string Type
        {
            get;
            set;
        }

        /// <summary>
        /// A definition builds its data from loader and handler dictionaries keyed by type, with
        /// paths resolved against the base location.
        /// </summary>
        IDictionary GetData(IDictionary resourceLoadersByType, IDictionary resourceHandlersByType, string baseLocation);
    }

}
