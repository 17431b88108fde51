using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Xml.Serialization;
using NLog;
using VeldaTia.Collections;
using VeldaTia.Util;

namespace VeldaTia.FormBuilder.Model.Themes {
	/// <summary>
	/// A style defines a set of characteristics of a field that can be shared
	/// across multiple fields.
	/// </summary>
	[Serializable]
	public class Style : ICloneable {
		private static Logger g_logger = LogManager.GetLogger(typeof(Style).FullName);

		/// <summary>
		/// An enumeration of all possible style types
		/// </summary>
		public enum Types {
			/// <summary>
			/// Member names are built into resource keys as "StyleType.&lt;Type&gt;.Text". Renaming
			/// a member needs a matching resource entry.
			/// </summary>
			Column,
			Field,
			General,
			Group,
			Picture,
			Table,
			Text,
			InlineText
		}

		/// <summary>
		/// Each constructed style gets a new Guid, including one built by the copy constructor.
		/// That copy is therefore a distinct style under Equals.
		/// </summary>
		private Guid m_guid = Guid.NewGuid();

		private string m_name;
		private Guid m_basedOnGuid;
		private FontStyle m_fontStyle = new FontStyle();
		private ParagraphStyle m_paragraphStyle = new ParagraphStyle();
		private LineStyle m_borderStyle = new LineStyle();
		private FillStyle m_fillStyle = new FillStyle();
		/// <summary>
		/// This list names the properties this style sets itself. Flattening fills every property
		/// not in it from the parent.
		/// </summary>
		private StringCollection m_changedPropertyNames = new StringCollection();

		public Style() : this(null, false) {
		}

		/// <summary>
		/// Clone a style, possibly making it based off of the given style
		/// </summary>
		/// <param name="style">The style to clone</param>
		/// <param name="basedOn">Whether the clone should be based upon this
		/// style or not</param>
		public Style(Style style, bool basedOn) {
			// A null source leaves a blank style. The nested style objects are cloned, so edits to
			// the copy do not reach the source. Name and changed names are not copied.
			if(style != null) {
				ParentGuid = style.ParentGuid;
				FontStyle = (FontStyle) style.FontStyle.Clone();
				ParagraphStyle = (ParagraphStyle) style.ParagraphStyle.Clone();
				BorderStyle = (LineStyle) style.BorderStyle.Clone();
				FillStyle = (FillStyle) style.FillStyle.Clone();
				// Type is virtual, and C# dispatches to the derived override even during base
				// construction. A TableStyle copy therefore gets the Table display name.
				// ParentGuid is then replaced by the source's Guid, making the source its parent.
				if(basedOn) {
					string format = FormBuilderModelResources.GetString("StyleType.DefaultName.Format");
					Name = String.Format(
						format, FormBuilderModelResources.GetString(
						"StyleType." + Type + ".Text"));
					m_basedOnGuid = style.Guid;
				}
			}
		}

		/// <summary>
		/// The name of this style.  This is what is presented to the user.
		/// </summary>
		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// The GUID of this style.  All styles that are named the same across
		/// multiple themes can be metched up using the GUID.  This allows
		/// the user to make a change to a style, remove it, and then update
		/// the theme and get all changes they wanted.
		/// </summary>
		public Guid Guid {
			get { return m_guid; }
			set { m_guid = value; }
		}

		/// <summary>
		/// The GUID of the style this style is based on.  This allows multiple styles to be related.
		/// </summary>
		public Guid ParentGuid {
			get { return m_basedOnGuid; }
			set { m_basedOnGuid = value; }
		}

		public FontStyle FontStyle {
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}

		public ParagraphStyle ParagraphStyle {
			get { return m_paragraphStyle; }
			set { m_paragraphStyle = value; }
		}

		public LineStyle BorderStyle {
			get { return m_borderStyle; }
			set { m_borderStyle = value; }
		}

		public FillStyle FillStyle {
			get { return m_fillStyle; }
			set { m_fillStyle = value; }
		}

		/// <summary>
		/// The type of the style
		/// </summary>
		public virtual Types Type {
			get { return Types.General; }
		}

		/// <summary>
		/// All the property names that have been changed from another style.
		/// </summary>
		[XmlArrayItem(ElementName="PropertyName", IsNullable=false, 
			Type=typeof(string))]
		public IList ChangedPropertyNames {
			// Each read replaces the backing collection with a new one built from a set, removing
			// duplicates. A reference taken earlier stops tracking changes made through a later
			// read.
			get {
				RemoveDuplicateChangedPropertyNames();
				return m_changedPropertyNames;
			}
		}

		private void RemoveDuplicateChangedPropertyNames() {
			ISet sortedList = new SortedSet(m_changedPropertyNames);
			m_changedPropertyNames = new StringCollection();
			foreach(string propertyName in sortedList) {
				m_changedPropertyNames.Add(propertyName);
			}
		}

		/// <summary>
		/// Update all the properties that have changed from the parent style.
		/// </summary>
		/// <param name="theme">The theme this style belongs to.</param>
		/// <param name="themes">The themes that this style might belong to.</param>
		public void UpdateChangedProperties(Theme theme, ThemeList themes) {
			// This overwrites the list entirely. Names set by hand but equal to the parent's value
			// are dropped.
			SetChangedPropertyNames(GetChangedPropertyNames(theme, themes));
		}

		/// <summary>
		/// Return all the property names that have been changed from the 
		/// parent style.
		/// </summary>
		/// <param name="theme">The theme this style belongs to.</param>
		/// <param name="themes">The themes that this style might belong to.</param>
		/// <returns>All the property names that have been changed from the 
		/// parent style.</returns>
		public StringCollection GetChangedPropertyNames(Theme theme, 
				ThemeList themes) {
			// With no parent to compare against, every possible property counts as changed. A root
			// style therefore supplies all of its own values.
			StringCollection changedPropertyNames;
			Style parentStyle = GetFlattenedParentStyle(theme, null, themes);
			if(parentStyle != null) {
				changedPropertyNames = GetChangedPropertyNames(parentStyle);
			} else {
				changedPropertyNames = GetPossiblePropertyNames();
			}
			return changedPropertyNames;
		}
		/// <summary>
		/// Set all the property names that have been changed from the 
		/// parent style.
		/// </summary>
		/// <param name="changedPropertyNames">All the property names that have been 
		/// changed from the parent style.</param>
		protected void SetChangedPropertyNames(StringCollection changedPropertyNames) {
			// Stores the given collection as is, with no copy and no removal of duplicates.
			m_changedPropertyNames = changedPropertyNames;
		}


		/// <summary>
		/// Set all the properties that have been changed in the given style.
		/// </summary>
		/// <param name="otherStyle">The other style</param>
		public virtual void SetChangedPropertiesFromStyle(Style otherStyle) {
			// Reads the field directly, skipping the duplicate removal done by the
			// ChangedPropertyNames getter.
			SetPropertiesFromStyle(otherStyle, otherStyle.m_changedPropertyNames);
		}

		/// <summary>
		/// Set all the properties that haven't been changed based upon the given style.
		/// </summary>
		/// <param name="otherStyle">The other style</param>
		public virtual void SetUnchangedPropertiesFromStyle(Style otherStyle) {
			// Guid and ParentGuid are skipped so flattening never takes the parent's identity.
			// Names this type lacks are ignored, because SetProperty finds no PropertyInfo.
			foreach(string name in otherStyle.GetPossiblePropertyNames()) {
				if(!IsStandardPropertyName(name) 
				&&!m_changedPropertyNames.Contains(name)) {
					SetPropertyFromStyle(otherStyle, name);
				}
			}
		}

		/// <summary>
		/// Copy all properties from the other style
		/// </summary>
		/// <param name="otherStyle">The style to copy properties from</param>
		protected virtual void SetPropertiesFromStyle(Style otherStyle) {
			SetPropertiesFromStyle(otherStyle, otherStyle.GetPossiblePropertyNames());
		}

		/// <summary>
		/// Copy properties from the other style for the given properties
		/// </summary>
		/// <param name="otherStyle">The style to copy properties from</param>
		/// <param name="propertyNames">The names of the properties to copy</param>
		protected virtual void SetPropertiesFromStyle(Style otherStyle, 
				StringCollection propertyNames) {
			foreach(string propertyName in propertyNames) {
				SetPropertyFromStyle(otherStyle, propertyName);
			}
		}

		/// <summary>
		/// Set the value of a property from the other style
		/// </summary>
		/// <param name="otherStyle">The other style</param>
		/// <param name="propertyName">The name of the property to set the value of</param>
		protected void SetPropertyFromStyle(Style otherStyle, string propertyName) {
			SetProperty(propertyName, otherStyle.GetProperty(propertyName));
		}

		/// <summary>
		/// Set the value of a property of this style
		/// </summary>
		/// <param name="propertyName">The name of the property to set</param>
		/// <param name="value">The value of to set the property to</param>
		protected virtual void SetProperty(string propertyName, object value) {
			// Walks a dotted path segment by segment. For example, "FillStyle.X" fetches the
			// FillStyle object and then sets X on it in place. A null segment makes the whole set
			// a no-op.
			object obj = this;
			int propertyIndex = propertyName.IndexOf('.');
			// The test is greater than 0, so a path starting with '.' stops the walk. The whole
			// remaining string is then looked up as one name and nothing is found.
			while(propertyIndex > 0) {
				string subPropertyName = propertyName.Substring(0, propertyIndex);
				if(obj != null) {
					obj = GetProperty(obj, subPropertyName);
				}
				propertyName = propertyName.Substring(propertyIndex+1);
				propertyIndex = propertyName.IndexOf('.');
			}
			if(obj != null) {
				SetProperty(obj, propertyName, value);
			}
		}

		/// <summary>
		/// Get the value of a property of this style
		/// </summary>
		/// <param name="propertyName">The name of the property to get</param>
		/// <returns>The value of the property</returns>
		public virtual object GetProperty(string propertyName) {
			// Same walk as SetProperty. Returns null if any segment is missing or null, so null
			// can also mean "no such property".
			object obj = this;
			int propertyIndex = propertyName.IndexOf('.');
			while(propertyIndex > 0) {
				string subPropertyName = propertyName.Substring(0, propertyIndex);
				if(obj != null) {
					obj = GetProperty(obj, subPropertyName);
				}
				propertyName = propertyName.Substring(propertyIndex+1);
				propertyIndex = propertyName.IndexOf('.');
			}
			if(obj != null) {
				obj = GetProperty(obj, propertyName);
			}
			return obj;
		}

		/// <summary>
		/// Get a the value of a property.
		/// </summary>
		/// <param name="obj">The object to get the property from</param>
		/// <param name="propertyName">The name of the property to get</param>
		/// <returns>The value of the property</returns>
		protected static object GetProperty(object obj, string propertyName) {
			object value = null;
			// Only public instance properties are found. Reflection throws AmbiguousMatchException
			// if a type has two properties with the same name.
			PropertyInfo propertyInfo = obj.GetType().GetProperty(
				propertyName, BindingFlags.Instance | BindingFlags.Public 
				| BindingFlags.GetProperty);
			if(propertyInfo != null) {
				value = propertyInfo.GetValue(obj, null);
			}
			return value;
		}

		/// <summary>
		/// Set a the value of a property.
		/// </summary>
		/// <param name="obj">The object to set the property for</param>
		/// <param name="propertyName">The name of the property to set</param>
		/// <param name="value">The value to set the property to</param>
		protected static void SetProperty(object obj, string propertyName, object value) {
			PropertyInfo propertyInfo = obj.GetType().GetProperty(
				propertyName, BindingFlags.Instance | BindingFlags.Public 
				| BindingFlags.GetProperty);
			if(propertyInfo != null) {
				propertyInfo.SetValue(obj, value, null);
			}
		}

		/// <summary>
		/// Get a collection of the names of all the properties that are different
		/// from the given parent property.
		/// </summary>
		/// <param name="parentStyle">The style to compare this style against.
		/// </param>
		/// <returns>The names of the properties that differ.</returns>
		public virtual StringCollection GetChangedPropertyNames(Style parentStyle) {
			// Names come from this style's runtime type, so a subclass compared against a plain
			// Style still reports its extra properties. They read null on the parent and count as
			// changed.
			StringCollection possiblePropertyNames = GetPossiblePropertyNames();
			StringCollection modifiedPropertyNames = new StringCollection();
			foreach(string propertyName in possiblePropertyNames) {
				if(HasPropertyChanged(propertyName, parentStyle)) {
					modifiedPropertyNames.Add(propertyName);
				}
			}
			return modifiedPropertyNames;
		}

		/// <summary>
		/// Determines whether a given property has changed value from the
		/// style.
		/// </summary>
		/// <param name="propertyName">The name of the property to compare</param>
		/// <param name="parentStyle">The style to compare this property against.
		/// </param>
		/// <returns>True if the properties that differ.</returns>
		protected virtual bool HasPropertyChanged(string propertyName,
				Style parentStyle) {
			// Identity names always count as changed. When a parent exists, Guid and ParentGuid
			// are always in the result.
			if(IsStandardPropertyName(propertyName)) {
				return true;
			} else {
				object value = GetProperty(propertyName);
				object parentValue = parentStyle.GetProperty(propertyName);
				bool changed = !ValuesEqual(value, parentValue);
				g_logger.Debug("Property {0} has changed: {1}.  Old value={2}, New value={3}", 
					propertyName, changed, value, parentValue);
				return changed;
			}
		}

		public virtual bool IsStandardPropertyName(string propertyName) {
			return propertyName == "Guid" || propertyName == "ParentGuid"
				|| propertyName == "Type";
		}

		/// <summary>
		/// Two nulls are equal. Boxed values compare by value. Reference types without an Equals
		/// override compare by identity.
		/// </summary>
		protected static bool ValuesEqual(object value1, object value2) {
			return value1 != null ? value1.Equals(value2) : value1 == value2;
		}

		/// <summary>
		/// Get all property names valid for a style.
		/// </summary>
		/// <returns>all property names valid for a style.</returns>
		public virtual StringCollection GetPossiblePropertyNames() {
			// Uses the runtime type, so TableStyle adds paths such as "CellFontStyle.X" to the
			// base ones.
			return GetPropertyNames(GetType(), "");
		}

		/// <summary>
		/// A non-primitive property is never listed itself, only its read-write leaves. Whole
		/// nested objects are therefore never swapped, only their values. There is no depth limit,
		/// so a nested type must not contain a property of its own type.
		/// </summary>
		protected static StringCollection GetPropertyNames(Type type, 
				string prefix) {
			StringCollection names = new StringCollection();
			PropertyInfo[] properties = type.GetProperties();
			foreach(PropertyInfo propertyInfo in properties) {
				if(!IsPrimitive(propertyInfo.PropertyType)) {
					foreach(string name in GetPropertyNames(
							propertyInfo.PropertyType, prefix+propertyInfo.Name
							+ ".")) {
						names.Add(name);
					}
				} else {
					// Read-only leaves are skipped. This drops Type and ChangedPropertyNames but
					// keeps Name, Guid and ParentGuid, because they have setters.
					if(propertyInfo.CanRead && propertyInfo.CanWrite) {
						names.Add(prefix+propertyInfo.Name);
					}
				}
			}
			return names;
		}

		/// <summary>
		/// Any type outside the VeldaTia namespaces counts as a leaf, such as string, decimal, Guid
		/// and Color. So does any enum, even one defined inside them.
		/// </summary>
		protected static bool IsPrimitive(Type type) {
			return !type.FullName.StartsWith("VeldaTia") || type.IsSubclassOf(
				typeof(Enum));
		}


		/// <summary>
		/// combine two styles based upon the "based on" information to create
		/// a combined style.
		/// </summary>
		/// <param name="theme">The theme this style belongs to.</param>
		/// <param name="themes">The themes (or other list of styles that this 
		/// style might be found in).</param>
		/// <returns>The flattened style</returns>
		public Style Flatten(Theme theme, ThemeList themes) {
			return Flatten(this, theme, null, themes);
		}

		/// <summary>
		/// combine two styles based upon the "based on" information to create
		/// a combined style.
		/// </summary>
		/// <param name="theme">The theme this style belongs to.</param>
		/// <param name="parentTheme">The theme the parent style 
		/// belongs to if this style is in a child theme.</param>
		/// <param name="themes">The themes (or other list of styles that this 
		/// style might be found in).</param>
		/// <returns>The flattened style</returns>
		private Style Flatten(Theme theme, Theme parentTheme, ThemeList themes) {
			return Flatten(this, theme,	parentTheme, themes);
		}

		/// <summary>
		/// combine two styles based upon the "based on" information to create
		/// a combined style.
		/// </summary>
		/// <param name="style">The style to flatten into this style.</param>
		/// <param name="theme">The theme this style belongs to.</param>
		/// <param name="parentTheme">The theme the parent of this style 
		/// belongs to if this style is in a child theme.</param>
		/// <param name="themes">The themes (or other list of styles that this 
		/// style might be found in).</param>
		public static Style Flatten(Style style, Theme theme, Theme parentTheme, 
				ThemeList themes) {
			g_logger.Debug("Flattening style {0}", style.Name);
			// Cloning first keeps the stored style unchanged. Only the returned copy takes values
			// from the parent.
			Style combinedStyle  = (Style) style.Clone();
			// The parent comes back already flattened. A chain from grandparent to parent to child
			// resolves in one call.
			Style parentStyle = style.GetFlattenedParentStyle(theme, parentTheme, themes);
			if(parentStyle != null) {
				combinedStyle.SetUnchangedPropertiesFromStyle(parentStyle);
			}
			g_logger.Debug("Flattened style {0}", combinedStyle);
			return combinedStyle;
		}

		private Style GetFlattenedParentStyle(Theme theme, Theme parentTheme, 
				ThemeList themes) {
			Style parentStyle = null;
			Theme parentThemeOfStyle = theme;
			// A style whose ParentGuid equals its own Guid overrides the same style from a parent
			// theme. The search then starts one theme up instead of in its own theme. theme must
			// not be null when parentTheme is null.
			if(ParentGuid == Guid) {
				// We are a child style.  Find the style it is a child from.
				parentThemeOfStyle = themes.Find(
					parentTheme != null ? parentTheme.ParentGuid 
					: theme.ParentGuid);
			}
			// Climbs theme ParentGuid links until the style is found or no theme is returned. A
			// cycle in those links with no match never ends.
			while(parentStyle == null && parentThemeOfStyle != null) {
				parentStyle = parentThemeOfStyle.Styles.Find(ParentGuid);
				if(parentStyle == null) {
					parentThemeOfStyle = themes.Find(parentThemeOfStyle.ParentGuid);
				}
			}
			if(parentStyle != null) {
				// Passes the theme where the parent was found, so the parent's own same-Guid
				// lookup continues above that theme.
				parentStyle = parentStyle.Flatten(theme, parentThemeOfStyle,
					themes);
			}
			return parentStyle;
		}

		/// <summary>
		/// Identity is the Guid alone. Changing Guid while the style sits in a hashed collection
		/// makes it unfindable there.
		/// </summary>
		public override int GetHashCode() {
			return Guid.GetHashCode();
		}

		public override bool Equals(object obj) {
			if(obj is Style) {
				return ((Style) obj).Guid == Guid;
			} else {
				return false;
			}
		}

        /// <summary>
        /// Copy this style
        /// </summary>
	    public virtual object Clone() {
			return SerializableUtils.Clone(this);
		}

		/// <summary>
		/// Reading ChangedPropertyNames here also removes duplicates from the list.
		/// </summary>
		public override string ToString() {
			return base.ToString() 
				+ "[Guid=" + Guid + "][Type=" + Type + "][Name='" + Name 
				+ "'][ParentGuid=" + ParentGuid + "][FontStyle=" + FontStyle 
				+ "][ParagraphStyle=" + ParagraphStyle + "][BorderStyle=" 
				+ BorderStyle + "][FillStyle=" + FillStyle 
				+ "][ChangedPropertyNames=" 
				+ TypedCollection.Join(ChangedPropertyNames, ",") 
				+ "]";
		}
	}
}
