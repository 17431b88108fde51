/*
 * Defines one resource built from child definitions. GetData loads every child, collects their
 * objects in order and passes the list to the handler registered for this definition's type. It
 * returns a one-entry dictionary keyed by this definition's name. A child may itself be complex,
 * so nested definitions are resolved recursively.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using NLog;

using VeldaTia.ResXGen;
using VeldaTia.ResXGen.ResourceDefs;

namespace VeldaTia.ResXGen.ResourceDefs
{
	/// <summary>
	/// Defines a resource that is made up of a collection of other resources, such as an animation.
	/// </summary>
	public class ComplexResourceDef : AbstractResourceDef
	{
	    private static Logger g_logger = LogManager.GetLogger(typeof(ComplexResourceDef).ToString());

	    public ComplexResourceDef(){}

		public ComplexResourceDef(string name, string type, string defaultSubType)
			: base(name, type)
		{
			DefaultSubType = defaultSubType;
		}

		//--------------------------------------------------------------------
		// Accessors

		public string DefaultSubType
		{
			get {return m_defaultSubType;}
			set {m_defaultSubType = value;}
		}

		private string m_defaultSubType;

		//--------------------------------------------------------------------

		[XmlArrayItem(ElementName="SimpleResourceDef", IsNullable=false, Type=typeof(SimpleResourceDef))]
		[XmlArrayItem(ElementName="ComplexResourceDef", IsNullable=false, Type=typeof(ComplexResourceDef))]
		public IList ResourceDefs
		{
			get {return m_resourceDefs;}
		}

		private IList m_resourceDefs = new ArrayList();

		//--------------------------------------------------------------------
		// IResourceDef Implementation

		public override IDictionary GetData(IDictionary resourceLoadersByType, IDictionary resourceHandlersByType, string baseLocation)
		{
			string type = Type;
			if (type == null || type == "")
			{
				g_logger.Info("No type for resource definition '{0}'.  Using 'string'.", Name);
				type = "string";
			}

			// Unlike a missing loader, a missing handler has no fallback: the whole definition is
			// dropped by returning null.
			IResourceHandler resourceHandler = (IResourceHandler) resourceHandlersByType[type];
			if (resourceHandler == null)
			{
				g_logger.Error("Resource handler not found for type '{1}' while loading resource definition '{0}'.", Name, type);
				return null;
			}

			IList subResources = new ArrayList();
			int itemNum = 0;
			foreach (IResourceDef resDef in ResourceDefs)
			{
				// Each child is renamed from this definition's name and its position, for example
				// "Icons 0" and "Icons 1". The counter advances before loading, so a child that
				// fails still uses up its number. The new name and the default subtype are written
				// into the child objects themselves.
				resDef.Name = Name + " " + (itemNum++);
				if (resDef.Type == null || resDef.Type == "")
				{
					resDef.Type = DefaultSubType;
				}

				if (g_logger.IsDebugEnabled)
				{
					g_logger.Debug("Loading resource: {0}...", resDef);
				}

				IDictionary resData = resDef.GetData(resourceLoadersByType, resourceHandlersByType, baseLocation);
				// A child with null data is left out, so the list passed to the handler can be
				// shorter than ResourceDefs.
				if (resData == null)
				{
					continue;
				}

				foreach (object obj in resData.Values)
				{
					subResources.Add(obj);
				}
			}

			if (g_logger.IsDebugEnabled)
			{
				g_logger.Debug("Creating resource '{0}'...", Name);
			}

			IDictionary resources = new Hashtable();
			resources[Name] = resourceHandler.CreateResource(subResources);
			return resources;
		}

		public override string ToString() {
			return base.ToString() +
				"[DefaultSubType='" + DefaultSubType + "']" +
				"[ResourceDefs={" + ResourceDefs + "}]";
		}
	}
}
