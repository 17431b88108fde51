/*
 * Root object that XmlSerializer builds from a ResXGeneratorInput element in its declared XML
 * namespace. It holds the list of resource definitions.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;

namespace VeldaTia.ResXGen
{
    /// <summary>
    /// Root document type
    /// </summary>
    [XmlRoot("ResXGeneratorInput", Namespace="http://www.veldatia.com/xmlns/DotNetUtil/1.1/ResXGenerator", IsNullable=false)]
    public class ResXGeneratorInput
    {
        private IList m_resourceDefs = new ArrayList();

        /// <summary>
        /// The property has no setter, so XmlSerializer adds items to the pre-created list. The
        /// name of each child element, ComplexResourceDef or SimpleResourceDef, picks the type that
        /// is created.
        /// </summary>
        [XmlArrayItem(ElementName="ComplexResourceDef",Type=typeof(VeldaTia.ResXGen.ResourceDefs.ComplexResourceDef),IsNullable=false)]
        [XmlArrayItem(ElementName="SimpleResourceDef",Type=typeof(VeldaTia.ResXGen.ResourceDefs.SimpleResourceDef),IsNullable=false)]
        public IList ResourceDefs {
            get {
                return this.m_resourceDefs;
            }
        }
        
        public override string ToString() {
            return base.ToString() + "[ResourceDefs={" + this.ResourceDefs + "}]";
        }
    }
}
