/*
 * Holds the element generators for one page and runs them in list order. ProcessPage stacks them
 * from the top-left of the page bounds, giving each the full page width and moving down by its
 * Height. Print passes the target to each one.
 */
using System.Collections.Generic;
using VeldaTia.FormBuilder.Model;
using System.Drawing;
using VeldaTia.FormBuilder.Model.Themes;
using System.Collections;

namespace VeldaTia.FormBuilder.Model.Generator
{
  // Paints single page in full document
  public class Page
  {
    private RectangleF m_pageBounds;
    /// <summary>
    /// Filled by callers through Elements; both loops cast each entry to ElementGen.
    /// </summary>
    private IList m_elementGenList = new ArrayList();

    public Page(RectangleF pageBounds)
    {
      m_pageBounds = pageBounds;
    }
    public void ProcessPage(Graphics graphics)
    {
      PointF location = m_pageBounds.Location;
      foreach (ElementGen elementGen in m_elementGenList)
      {
        elementGen.Process(graphics, location, m_pageBounds.Width, true);
        location.Y += elementGen.Height;
      }
    }

    public IList Elements
    {
      get
      {
        return m_elementGenList;
      }
    }

    public void Print(object graphics)
    {
      foreach (ElementGen elementGen in m_elementGenList)
      {
        elementGen.Print(graphics);
      }
    }
  }
}
