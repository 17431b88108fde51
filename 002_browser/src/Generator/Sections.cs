using System;
using VeldaTia.FormBuilder.Model.Themes;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VeldaTia.FormBuilder.Generator
{
  public class Sections
  {
    /// <summary>
    /// The Sections Collection is empty when no formatting has been applied to the Text;
    /// otherwise it contains one or more Section values that mark regions of the text to
    /// show with a font or styles different than the default formatting.
    /// </summary>
    List<Subsection> m_sections;
    static private readonly Dictionary<string, Regex> g_xmlRegExByInlineStyle = CreateXMLRegExs();

    public Sections()
    {
      m_sections = new List<Subsection>();
    }

    static Dictionary<string, Regex> CreateXMLRegExs()
    {
      Dictionary<string, Regex> ret = new Dictionary<string, Regex>();
      foreach (string name in Enum.GetNames(typeof(TextStyle.InlineStyle)))
      {
        // The lazy match stops at the first closing tag, and Singleline lets the enclosed text
        // span newlines.
        ret[name] = new Regex("<" + name + ">.*?</" + name + ">", RegexOptions.Singleline | RegexOptions.Compiled);
      }
      return ret;
    }

    public List<Subsection> Items
    {
      get { return m_sections; }
    }

    /// <summary>
    /// Add a section to the section list.
    /// </summary>
    /// <remarks>Method detects overlaps, removes subsumed areas, and shortens overlapping areas</remarks>
    ///
    /// <param name="addedSection">Section to be added</param>
    public void Add(Subsection addedSection)
    {
      // Ignore empty sections
      if (addedSection.Length == 0)
        return;

      // Look for and enforce non overlapping sections
      for (int i = 0; i < m_sections.Count; i++)
      {
        Subsection currentSection = m_sections[i];

        // New section is to the left or right of current section, no need to alter
        if (addedSection.End <= currentSection.Start ||
          addedSection.Start >= currentSection.End)
        {
        }
        // New section is wider, replace current section
        else if (addedSection.Start <= currentSection.Start &&
          addedSection.End >= currentSection.End)
        {
          m_sections.Remove(currentSection);
          // The next item has shifted into index i, so it must be visited again.
          i--;
        }
        // New section is subsumed, split current section's first part to previous, add new
        // and create a new section for current section's second part.
        else if (addedSection.Start > currentSection.Start &&
          addedSection.End < currentSection.End)
        {
          // The right-hand remainder is appended, not inserted, and Clean re-sorts it afterwards.
          // It starts at addedSection.End, so later iterations leave it untouched.
          Subsection nextSection = new Subsection(
            addedSection.End,
            currentSection.End - addedSection.End,
            currentSection.InlineStyle);
          currentSection.Length = addedSection.Start - currentSection.Start;
          m_sections.Add(nextSection);
        }
        // New section overlaps the left side of current secton, adjust sizes and start location
        else if (addedSection.Start <= currentSection.Start)
        {
          int decrease = addedSection.End - currentSection.Start;
          currentSection.Start = addedSection.End;
          currentSection.Length -= decrease;
        }
        // New section overlaps the right side of current section, adjust section length
        else if (addedSection.End >= currentSection.End)
        {
          currentSection.Length = addedSection.Start - currentSection.Start;
        }
      }

      // Plain sections are never stored. A plain Add only erases styling in its range.
      if (addedSection.InlineStyle != TextStyle.InlineStyle.Plain)
        m_sections.Add(addedSection);

      // Merge both pieces together if they have the same style, and
      // remove useless piece
      Clean();
    }

    /// <summary>
    /// This method removes a portion of the text marked by formatting sections and adjusts the 
    /// formatting sections that follow this location in the text.  If the removal does not need
    /// to affect existing sections, call Add(new Subsection(start,length,InlineStyle.Plain));
    /// </summary>
    /// <param name="start">Start location of characters to remove</param>
    /// <param name="length">Number of characters to remove after start location</param>
    public void Remove(int start, int length)
    {
      // Encapsulate area to remove in plain section, to handle section removal and overlaps
      Subsection removedSection = new Subsection(start, length, TextStyle.InlineStyle.Plain);
      // This clears any styling inside the removed range before later sections are shifted.
      // removedSection itself is not kept, because it is plain.
      Add(removedSection);

      foreach (Subsection currentSection in m_sections)
      {
        // Adjust sections appearing after deleted area
        if (removedSection.End <= currentSection.Start)
        {
          currentSection.Start -= length;
        }
      }
    }

    /// <summary>
    /// This method extends a portion of the text marked by formatting sections and adjusts the
    /// formatting sections that follow this location in the text to match.
    /// </summary>
    /// <param name="start">Location where characters are inserted</param>
    /// <param name="length">Number of characters inserted at start location</param>
    public void Extend(int start, int length)
    {
      // Extend  existing and following areas to cover new characters
      foreach (Subsection currentSection in m_sections)
      {
        // Extend sections covering start point
        if (currentSection.Start < start && start <= currentSection.End)
        {
          currentSection.Length += length;
        }

        // Adjust sections appearing after extension
        else if (start <= currentSection.End)
        {
          currentSection.Start += length;
        }
      }
    }

    /// <summary>
    /// Cleans up area sections after desirables were reached.
    /// </summary>
    public void Clean()
    {
      // First make sure the sections are in order
      Sort();

      // Merge adjacent formatted areas that have the same style
      for (int i = 0; i < m_sections.Count - 1; i++)
      {
        // Sections merge only if they have the same style and touch end to start.
        if (m_sections[i].InlineStyle == m_sections[i + 1].InlineStyle)
        {
          if (m_sections[i].End == m_sections[i + 1].Start)
          {
            m_sections[i].Length += m_sections[i + 1].Length;
            m_sections.RemoveAt(i + 1);
            // The merged section is compared again with its new neighbour.
            i--;
          }
        }
      }
    }

    /// <summary>
    /// Discard all formatting sections. Use prior to recreating sections from a string.
    /// </summary>
    public void Clear()
    {
      m_sections.Clear();
    }

    /// <summary>
    /// Get the size of the text to print, including plain sections where needed, by
    /// returning this list of sections.
    /// </summary>
    public List<Subsection> GetPrintableItems(int textLength)
    {
      List<Subsection> results = new List<Subsection>();
      List<Subsection> cloneSections = new List<Subsection>();

      // Not changing items to allow multiple prints with lazy execution
      foreach (Subsection currentSection in m_sections)
      {
        // This is a shallow copy. Subsection objects are shared with m_sections, but the list
        // order and inserted plain sections are not.
        cloneSections.Add(currentSection);
      }
      cloneSections.Sort();

      // Fill sections list with all neede sections
      int i = 0;
      int lastEndLocation = 0;
      while (i < cloneSections.Count)
      {
        if (cloneSections[i].Start > lastEndLocation)
        {
          // Need to put a plain secition between currentSection
          Subsection plainSection = new Subsection(lastEndLocation, cloneSections[i].Start - lastEndLocation);
          cloneSections.Insert(i, plainSection);

          i++;
          lastEndLocation += plainSection.Length;
        }
        else
        {
          // This assumes sections do not overlap, so each one starts at lastEndLocation.
          lastEndLocation += cloneSections[i].Length;
          i++;
        }
      }

      // The last item is always a plain section up to textLength. It has zero length when a
      // section ends at textLength. Example: one section (2, 1) with textLength 5 gives (0, 2),
      // (2, 1), (3, 2).
      cloneSections.Add(new Subsection(lastEndLocation, textLength - lastEndLocation));
      return cloneSections;
    }

    /// <summary>
    /// Sort formatting sections by start location, and then by length with shorter
    /// sections first.
    /// </summary>
    public void Sort()
    {
      m_sections.Sort();
    }

    public string XmlToText(string xml)
    {
      // Each pass strips one style's tags and records its sections before the next style's tags
      // are matched.
      xml = XmlToText(xml, TextStyle.InlineStyle.Bold);
      xml = XmlToText(xml, TextStyle.InlineStyle.Italic);
      xml = XmlToText(xml, TextStyle.InlineStyle.Script);
      xml = XmlToText(xml, TextStyle.InlineStyle.Strikethrough);
      xml = XmlToText(xml, TextStyle.InlineStyle.Subscript);
      xml = XmlToText(xml, TextStyle.InlineStyle.Superscript);
      xml = XmlToText(xml, TextStyle.InlineStyle.Typewriter);
      xml = XmlToText(xml, TextStyle.InlineStyle.Underline);
      return xml;
    }

    public string XmlToText(string xml, TextStyle.InlineStyle inlineStyle)
    {
      int lengthChange = 0;

      Regex regEx = g_xmlRegExByInlineStyle[inlineStyle.ToString()];
      MatchCollection mc = regEx.Matches(xml);

      // Match indexes refer to the string before any tags were removed, so lengthChange (zero or
      // negative) maps them onto the shortened string.
      foreach (Match m in mc)
      {
        int currentTextLength = inlineStyle.ToString().Length;
        int currentStart = m.Index + lengthChange;
        // The tags add 2 * name length + 5 characters, so "<Bold>ab</Bold>" (15 chars, name 4)
        // gives 15 - 5 - 8 = 2.
        int currentLength = m.Length - 5 - 2 * currentTextLength;

        Subsection currentSection = new Subsection(currentStart, currentLength, inlineStyle);
        // Removing the markup width at the match start shifts later sections left by the
        // characters the tags occupied, before the styled section is added.
        Remove(currentStart, m.Length - currentLength);
        Add(currentSection);

        // The inner text starts just past "<Name>", which is name length + 2 characters.
        xml =
          xml.Substring(0, currentStart) +
          xml.Substring(currentStart + currentTextLength + 2, currentLength) +
          xml.Substring(currentStart + m.Length);


        // Each match shortens the string by the width of its two tags.
        lengthChange += currentLength - m.Length;
      }
      return xml;
    }

    public string TextToXml(string text)
    {
      int lengthChange = 0;
      // Offsets assume m_sections is sorted and non-overlapping, which Add and Clean maintain, so
      // earlier insertions only push later positions right.
      foreach (Subsection currentSection in m_sections)
      {
        int currentStart = currentSection.Start;
        int currentEnd = currentSection.End;
        string tag = "<" + currentSection.InlineStyle.ToString() + ">";

        text = text.Insert(currentStart + lengthChange, tag);
        lengthChange += tag.Length;
        tag = "</" + currentSection.InlineStyle.ToString() + ">";
        // The end offset includes the opening tag just inserted for this section.
        text = text.Insert(currentEnd + lengthChange, tag);
        lengthChange += tag.Length;
      }
      return text;
    }

  }

  public class Subsection : IComparable
  {
    int m_start;
    int m_length;
    TextStyle.InlineStyle m_inlineStyle = TextStyle.InlineStyle.Plain;

    public Subsection()
    {
    }

    public Subsection(int start, int length)
    {
      this.m_start = start;
      this.m_length = length;
    }
    public Subsection(int start, int length, TextStyle.InlineStyle inlineStyle)
      : this(start, length)
    {
      this.m_inlineStyle = inlineStyle;
    }
    public Subsection(int start, int length, string inlineStyle)
      : this(start, length)
    {
      this.m_inlineStyle = TextStyle.StringToInlineStyle(inlineStyle);
    }

    public int Start
    {
      get { return this.m_start; }
      set { this.m_start = value; }
    }

    public int Length
    {
      get { return this.m_length; }
      set { this.m_length = value; }
    }

    public int End
    {
      get { return this.m_start + this.m_length; }
    }

    public TextStyle.InlineStyle InlineStyle
    {
      get { return this.m_inlineStyle; }
    }

    #region IComparable Members

    public int CompareTo(object obj)
    {
      Subsection other = obj as Subsection;
      // Anything that is not a Subsection, including null, sorts before every Subsection.
      if (other == null)
      {
        return 1;
      }

      int diff = this.Start - other.Start;
      if (diff != 0)
      {
        // Attempt to order by start area
        return diff;
      }
      else
      {
        // Fallback shorter segments come first
        return this.Length - other.Length;
      }
    }

    #endregion
  }
}
