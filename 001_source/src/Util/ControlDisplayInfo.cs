/*
 * Holds the help settings looked up for one named control: a keyword, a navigator and a message.
 * Only Name is mapped to an XML attribute; the other properties use the serializer's default
 * element mapping.
 */
#region Using Directives

using System;
using System.Xml.Serialization;

using System.Windows.Forms;

#endregion

namespace VeldaTia.Util
{
  /// <summary>
  /// This class provides display information for <code>Control</code>.
  /// </summary>
  public class ControlDisplayInfo
  {
    #region Properties
    [XmlAttribute("name")]
    public String Name
    {
      get
      {
        return m_name;
      }
      set
      {
        m_name = value;
      }
    }

    public String HelpKeyword
    {
      get
      {
        return m_helpKeyword;
      }
      set
      {
        m_helpKeyword = value;
      }
    }

    public HelpNavigator HelpNavigator
    {
      get
      {
        return m_helpNavigator;
      }
      set
      {
        m_helpNavigator = value;
      }
    }

    public String HelpMessage
    {
      get
      {
        return m_helpMessage;
      }
      set
      {
        m_helpMessage = value;
      }
    }
    #endregion

    #region ToString
    public override String ToString()
    {
      return "ControlDisplayInfo[Name='" + Name + "'][HelpMessage='" + HelpMessage + "']";
    }
    #endregion

    #region Instance Variables
    private String m_name;
    private String m_helpKeyword;
    /// <summary>
    /// BaseForm treats a zero navigator as unset and falls back to the inherited one. Because of
    /// this Topic default, that fallback applies only when zero is assigned explicitly.
    /// </summary>
    HelpNavigator m_helpNavigator = HelpNavigator.Topic;
    private String m_helpMessage;
    #endregion
  }
}
