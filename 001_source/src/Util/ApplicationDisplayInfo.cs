using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using VeldaTia.Collections;

namespace VeldaTia.Util {

   /// <summary>
   /// A class to store to store the information for the
   /// application configuration.
   /// </summary>
   [XmlRoot("DisplayInfo", Namespace = "http://www.veldatia.example/xmlns/DotNetUtil/1.1/DisplayInfo", IsNullable = false)]
   public class ApplicationDisplayInfo {
      /// <summary>
      /// An indexer for the different 
      /// form display infos.
      /// </summary>
      /// <param name="formName">The name of the form</param>
      public FormDisplayInfo this[string formName] {
         // A null or empty name gives null without a lookup. An unknown name also gives null,
         // because that is what the Hashtable indexer returns for a missing key.
         get {
            if ((formName == null) || (formName == "")) {
               return null;
            }
            else {
               return (FormDisplayInfo) m_formDisplayInfo[formName];
            }
         }

         // The index argument is not used; the value is added to the list, which keys it by its
         // own Name.
         set {
            m_formDisplayInfoList.Add(value);
         }
      }

      /// <summary>
      /// A property for the HelpNavigator option 
      /// in the application.
      /// </summary>
      public HelpNavigator HelpNavigator {
         get {
            return m_helpNavigator;
         }

         set {
            m_helpNavigator = value;
         }
      }

      /// <summary>
      /// A collection of FormDisplayInfo objects.  
      /// </summary>
      [XmlArrayItem(ElementName = "Form",
         IsNullable = true, Type = typeof(FormDisplayInfo)),
      XmlArray(ElementName = "Forms", IsNullable = true)]
      public IList FormDisplayInfo {
         get {
            return m_formDisplayInfoList;
         }
      }

      /// <summary>
      /// A collection of application tips
      /// </summary>
      [XmlArrayItem(ElementName = "Tip",
         IsNullable = true, Type = typeof(ApplicationTip))]
      public ApplicationTipCollection Tips {
         get {
            return m_tips;
         }
      }

      public string TipStyle {
         get {
            return m_tipStyle;
         }

         set {
            m_tipStyle = value;
         }
      }

      public override string ToString() {
         return "ApplicationDisplayInfo[" +
            "FormDisplayInfo=" + FormDisplayInfo +
            "][Tips=" + Tips +
            "][TipStyle=" + TipStyle +
            "]";
      }

      public ApplicationDisplayInfo() {
         // The list writes through to the dictionary, so forms added via FormDisplayInfo,
         // including by the serializer, can be found by name through the indexer. The field
         // initializer has already created the dictionary by this point.
         m_formDisplayInfoList = new FormDisplayInfoList(m_formDisplayInfo);
      }

      private class FormDisplayInfoList : DictionaryListFacadeBase {
         public FormDisplayInfoList(IDictionary dictionary)
            : base(dictionary) {
         }

         /// <summary>
         /// Every form is keyed by its Name.
         /// </summary>
         protected override object GetKey(object value) {
            return ((FormDisplayInfo) value).Name;
         }
      }

      private IList m_formDisplayInfoList;
      private string m_tipStyle;
      private IDictionary m_formDisplayInfo = new Hashtable();
      private ApplicationTipCollection m_tips = new ApplicationTipCollection();
      /// <summary>
      /// Applies when the input sets no HelpNavigator.
      /// </summary>
      private HelpNavigator m_helpNavigator = HelpNavigator.Topic;
   }
}
