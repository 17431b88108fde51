/*
 * Lays out and prints a form Group by arranging child generators into lines. The constructor
 * builds one ElementGenList per repetition of the group, plus a list of header cells when the
 * group repeats as a table. EstimateSize then sizes the content either as wrapped rows or as table
 * columns scaled to the available width. SplitToFitVertically moves whole rows, and then single
 * elements, into a first copy until a height limit is reached, leaving the rest in a second copy.
 * Process places every child and stores the location and width that Print later reads, so Process
 * must run before Print.
 */
using System;
using VeldaTia.Model;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using System.Drawing;
using VeldaTia.FormBuilder.Generator;
using NLog;

namespace VeldaTia.FormBuilder.Model.Generator 
{
	public class GroupGen : ElementGen
	{
		/// <summary>
		/// Passes no inherited default field style, so only the styles found through the theme are
		/// used.
		/// </summary>
		public GroupGen(Group group, Theme theme, bool parentFillable) : this(group, theme, null, parentFillable) {}
		public GroupGen(Group group, Theme theme, FieldStyle defaultFieldStyle, bool parentFillable)
			: base(group, theme.GetStyle(group), parentFillable)
		{
			g_logger.Debug("Ordering items: {0}", group.Name);
			// Items are ordered before the loops below walk group.Elements, so the generators are
			// built in that order.
			RelativelyOrderedItemOrderer.Instance.OrderItems(group.Elements);
			g_logger.Debug("Done ordering items: {0}", group.Name);
			// A default field style named by the group's style comes first. Failing that, the
			// style passed down by an enclosing group is used, and then the theme's default Field
			// style.
			m_defaultFieldStyle = (FieldStyle)theme.FindStyle(GroupStyle.DefaultFieldStyle, null);

			if (m_defaultFieldStyle == null)
			{
				m_defaultFieldStyle = defaultFieldStyle != null ? defaultFieldStyle : (FieldStyle)theme.GetDefaultStyle(Style.Types.Field);
			}
			
			// Table groups get a header list, built with repeat index -1, and their own fill and
			// grid-line styles. Only the line style is marked as having a colour.
			if (group.RepeatAsTable)
			{
				m_tableFillStyle = new FillStyle();
				m_tableGridLineStyle = new LineStyle();
				m_tableGridLineStyle.HasColor = true;

				foreach (Element element in group.Elements)
				{
					AddElement(element, theme, -1);
				}
			}
				
			// Builds one ElementGenList per repetition. With a RepeatCount of 0, no row lists are
			// built.
			for (int groupRepeatIndex = 0; groupRepeatIndex < Group.RepeatCount; groupRepeatIndex++)
			{
				ElementGenLists.Add(new ElementGenList());

				foreach (Element element in group.Elements)
				{
					AddElement(element, theme, groupRepeatIndex);
				}	
			}
		}
		/// <summary>
		/// Builds no child generators and no table styles, and the default field style stays null.
		/// </summary>
		public GroupGen(Group group, GroupStyle groupStyle, bool parentFillable) : base(group, groupStyle, parentFillable) {}

		/// <summary>
		/// SplitToFitVertically uses this to make its two parts. It fills this instance's own
		/// collections from the source and clones the table styles, but leaves the default field
		/// style unset.
		/// </summary>
		protected GroupGen(GroupGen groupGen) : base(groupGen)
		{
			ElementGenLists.AddRange(groupGen.ElementGenLists);
			HeaderElements.AddRange(groupGen.HeaderElements);

			if (groupGen.Group.RepeatAsTable)
			{
				m_tableFillStyle = (FillStyle)groupGen.m_tableFillStyle.Clone();
				m_tableGridLineStyle = (LineStyle)groupGen.m_tableGridLineStyle.Clone();
			}
		}
		public Group Group {get {return (Group)Element;}}
		public GroupStyle GroupStyle {get {return (GroupStyle)ElementStyle;}}
		public FieldStyle DefaultFieldStyle {get {return m_defaultFieldStyle;}}
		public ElementGenListCollection ElementGenLists {get {return m_elementGenLists;}}
		public ElementGenList HeaderElements {get {return m_headerElements;}}

		/// <summary>
		/// A repeatIndex of -1 targets the header list and is allowed only for table groups. Each
		/// element adds one entry to the target list, and a group without a visual style adds its
		/// children's entries instead. This keeps the header and every row the same length, which
		/// EstimateSize relies on when it indexes rows by header column.
		/// </summary>
		public void AddElement(Element element, Theme theme, int repeatIndex)
		{
			if (repeatIndex < 0 && !Group.RepeatAsTable)
			{
				throw new ArgumentException("repeatIndex must be >= 0 if not repeating as table.");
			}

			ElementGenList elementGenList = repeatIndex >= 0 ? ElementGenLists[repeatIndex] : HeaderElements;

			if (element is Group)
			{
				Group group = (Group)element;
			
				if (group.HasVisualStyle)
				{
					if (repeatIndex >= 0)
					{
						GroupGen groupGen = new GroupGen(group, theme, DefaultFieldStyle, Fillable);
						// The entry method is the group's own unless that is Default, in which
						// case the method this generator inherited is passed on. The same rule
						// applies in the branches below.
						groupGen.DefaultEntryMethod = Group.EntryMethod != Element.EntryMethods.Default ? Group.EntryMethod : DefaultEntryMethod;

						elementGenList.Add(groupGen);
					}
					else
					{
						// The header column for a nested visual group holds an empty Text
						// generator, which keeps the column positions aligned with the rows.
						ElementGen textElementGen = ElementGen.FromElement(new Text(""), theme, Fillable);
						textElementGen.DefaultEntryMethod = Group.EntryMethod != Element.EntryMethods.Default ? Group.EntryMethod : DefaultEntryMethod;

						elementGenList.Add(textElementGen);
					}
				}
				else
				{
					// A group without a visual style is flattened: its ordered children go into
					// the same list, as if they belonged to this group directly.
					g_logger.Debug("Ordering items: {0}", group.Name);
					RelativelyOrderedItemOrderer.Instance.OrderItems(group.Elements);
					g_logger.Debug("Done ordering items: {0}", group.Name);

					foreach (Element childElement in group.Elements)
					{
						AddElement(childElement, theme, repeatIndex);
					}	
				}
			}
			else if (element is Field)
			{
				Field field = (Field)element;
				// Table rows show only the value, the table header shows only the name, and
				// non-table groups show everything.
				FieldPainterIncludes includes = Group.RepeatAsTable ? repeatIndex >= 0 ? FieldPainterIncludes.Value : FieldPainterIncludes.Name : FieldPainterIncludes.All;
				FieldGen fieldGen;

				// A field without its own style (an empty Guid) uses the group's default field
				// style when there is one. Otherwise the theme resolves the style.
				if (field.Style == Guid.Empty && DefaultFieldStyle != null)
				{
					fieldGen = new FieldGen(field, DefaultFieldStyle, Fillable, includes, repeatIndex, Group.RepeatCount);
				}
				else
				{
					fieldGen = new FieldGen(field, theme, Fillable, includes, repeatIndex, Group.RepeatCount);
				}

				elementGenList.Add(fieldGen);
			}
			else
			{
				if (repeatIndex >= 0)
				{
					ElementGen elementGen = ElementGen.FromElement(element, theme, Fillable);
					elementGen.DefaultEntryMethod = Group.EntryMethod != Element.EntryMethods.Default ? Group.EntryMethod : DefaultEntryMethod;

					elementGenList.Add(elementGen);
				}
				else
				{
					// The header cell for a non-field element is an empty Text generator.
					ElementGen elementGen = ElementGen.FromElement(new Text(""), theme, Fillable);
					elementGen.DefaultEntryMethod = Group.EntryMethod != Element.EntryMethods.Default ? Group.EntryMethod : DefaultEntryMethod;

					elementGenList.Add(elementGen);
				}
			}
		}
		/// <summary>
		/// Each child is estimated on the way, and the result goes to SetSizes. For tables, each
		/// child's Width is overwritten with its final column width, which Process and Print then
		/// use.
		/// </summary>
		public override void EstimateSize(Graphics graphics, float maxWidth)
		{
			g_logger.Debug("EstimateSize: {0}...", Group.Name);

			float contentMaxWidth = GetMaxContentWidth(maxWidth);

			// A content width under 10 is an error. The exception is logged and propagates to the
			// caller.
			if (contentMaxWidth < 10)
			{
				Exception exception = new Exception("Content width too small: " + contentMaxWidth);
				g_logger.Error("Error estimating size: {0}", exception);
				throw exception;
			}

			SizeF contentSize = SizeF.Empty;

			// Content starts with the name's measured size, so the rows add their height below it.
			if (Element.NameShown)
			{
				ParagraphPainter paragraphPainter = new ParagraphPainter(graphics, ElementStyle.FontStyle, ElementStyle.ParagraphStyle);
				contentSize = paragraphPainter.Measure(Element.Name, contentMaxWidth);
			}

			if (!Group.RepeatAsTable)
			{
				// Flow layout: each repeat list starts on a fresh line.
				foreach (ElementGenList elementGenList in ElementGenLists)
				{
					float lineWidth = 0, lineAscent = 0, lineDescent = 0;

					foreach (ElementGen elementGen in elementGenList)
					{
						elementGen.EstimateSize(graphics, contentMaxWidth);

						// An element joins the current line if the line is empty or if adding it
						// keeps the total strictly below the content width. For example, with a
						// width of 100 and elements of 60, 30 and 20: 60 starts the line, 30 stays
						// because 90 < 100, and 20 wraps because 110 is too wide.
						if (lineWidth == 0 || lineWidth + elementGen.Width < contentMaxWidth)
						{
							lineWidth += elementGen.Width;
							// Ascent is the part above the baseline (Height minus BaselineOffset)
							// and descent is the BaselineOffset. A line's height is therefore its
							// largest ascent plus its largest descent.
							lineAscent = Math.Max(lineAscent, elementGen.Height - elementGen.BaselineOffset);
							lineDescent = Math.Max(lineDescent, elementGen.BaselineOffset);
						}
						else
						{
							contentSize.Width = Math.Max(contentSize.Width, lineWidth);
							// On a wrap, the finished line's width and height are recorded, and
							// the element starts the next line.
							contentSize.Height += lineAscent + lineDescent;

							lineWidth = elementGen.Width;
							lineAscent = elementGen.Height - elementGen.BaselineOffset;
							lineDescent = elementGen.BaselineOffset;
						}
					}

					contentSize.Width = Math.Max(contentSize.Width, lineWidth);
					contentSize.Width = Math.Max(contentSize.Width, contentMaxWidth); // Make sure at least as wide as available space.
					contentSize.Height += lineAscent + lineDescent;
				}
			}
			else
			{
				// Table layout: each column's minimum width is the widest of its header cell and
				// the cells at the same index in every row, each estimated at the full content
				// width.
				float[] minColumnWidths = new float[HeaderElements.Count];
				float totalMinColumnWidth = 0;

				for (int columnIndex = 0; columnIndex < HeaderElements.Count; columnIndex++)
				{
					ElementGen elementGen = HeaderElements[columnIndex];
					elementGen.EstimateSize(graphics, contentMaxWidth);
					float maxColumnWidth = elementGen.Width;

					foreach (ElementGenList elementGenList in ElementGenLists)
					{
						elementGen = elementGenList[columnIndex];
						elementGen.EstimateSize(graphics, contentMaxWidth);
						maxColumnWidth = Math.Max(maxColumnWidth, elementGen.Width);
					}

					minColumnWidths[columnIndex] = maxColumnWidth;
					totalMinColumnWidth += maxColumnWidth;
				}

				// Scales all columns so they exactly fill the content width. Columns of 40 and 60
				// in a width of 200 give a factor of 2, and so widths of 80 and 120.
				float minColumnWidthsAdjustment = contentMaxWidth / totalMinColumnWidth;
				totalMinColumnWidth = 0;

				float lineWidth = 0, lineAscent = 0, lineDescent = 0, rowHeight = 0;
				int columnIndex2 = 0;

				foreach (ElementGen elementGen in HeaderElements)
				{
					float columnWidth = minColumnWidthsAdjustment * minColumnWidths[columnIndex2++];
					// Re-estimates at the column width so the height reflects wrapping there, then
					// forces Width to the column width so every cell in a column lines up.
					elementGen.EstimateSize(graphics, columnWidth);
					elementGen.Width = columnWidth;
				
					lineWidth += elementGen.Width;
					lineAscent = Math.Max(lineAscent, elementGen.Height - elementGen.BaselineOffset);
					lineDescent = Math.Max(lineDescent, elementGen.BaselineOffset);
					rowHeight = Math.Max(rowHeight, lineAscent + lineDescent);
				}

				contentSize.Width = Math.Max(contentSize.Width, lineWidth);
				contentSize.Height += rowHeight;

				// Each row's height is its tallest cell, measured as ascent plus descent.
				foreach (ElementGenList elementGenList in ElementGenLists)
				{
					lineWidth = 0; lineAscent = 0; lineDescent = 0; rowHeight = 0;
					columnIndex2 = 0;

					// Get line sizes.
					foreach (ElementGen elementGen in elementGenList)
					{
						float columnWidth = minColumnWidthsAdjustment * minColumnWidths[columnIndex2++];
						elementGen.EstimateSize(graphics, columnWidth);
						elementGen.Width = columnWidth;

						lineWidth += elementGen.Width;
						lineAscent = Math.Max(lineAscent, elementGen.Height - elementGen.BaselineOffset);
						lineDescent = Math.Max(lineDescent, elementGen.BaselineOffset);
						
						rowHeight = Math.Max(rowHeight, lineAscent + lineDescent);
					}

					contentSize.Width = Math.Max(contentSize.Width, lineWidth);
					contentSize.Height += rowHeight;
				}

				contentSize.Width = Math.Max(contentSize.Width, contentMaxWidth); // Make sure at least as wide as available space.
			}

			SetSizes(contentSize);
		}
		/// <summary>
		/// Returns false, with both outputs null, when not even part of the first row fits.
		/// Otherwise elementGen1 is the part that fits within maxVerticalHeightMM and elementGen2
		/// is the rest, which may have no rows left.
		/// </summary>
		public override bool SplitToFitVertically(Graphics graphics, float maxWidth, float maxVerticalHeightMM, out ElementGen elementGen1, out ElementGen elementGen2)
		{
			g_logger.Debug("SplitToFitVertically: {0}, maxWidth={1}, maxHeight={2}...", Group.Name, maxWidth, maxVerticalHeightMM);

			float contentMaxWidth = GetMaxContentWidth(maxWidth);
			// The first part starts with no rows, so its first estimated height is that of an
			// empty group.
			GroupGen splitGroupGen1 = new GroupGen(this);
			splitGroupGen1.ElementGenLists.Clear();
			GroupGen splitGroupGen2 = new GroupGen(this);

			splitGroupGen1.EstimateSize(graphics, maxWidth);
			float accumulatedHeight = splitGroupGen1.Height;

			bool splitMore = true;

			// Moves whole rows from the front of the second part while the first part stays within
			// the height limit.
			while (splitMore && splitGroupGen2.ElementGenLists.Count > 0 && splitGroupGen2.ElementGenLists[0].Count > 0)
			{
				ElementGenList elementGenListFrom = splitGroupGen2.ElementGenLists[0];
				splitGroupGen1.ElementGenLists.Add(elementGenListFrom);

				splitGroupGen1.EstimateSize(graphics, maxWidth);
				// The whole first part, name and header included, is compared with the limit.
				splitMore = splitGroupGen1.Height <= maxVerticalHeightMM;

				if (splitMore)
				{
					splitGroupGen2.ElementGenLists.RemoveAt(0);
					accumulatedHeight = splitGroupGen1.Height;
				}
				else
				{
					// The row that overflowed is taken back and an empty row is opened. For tables
					// that row stays empty and is removed below, so tables split only between
					// rows.
					splitGroupGen1.ElementGenLists.RemoveAt(splitGroupGen1.ElementGenLists.Count - 1);
					splitGroupGen1.ElementGenLists.Add(new ElementGenList());

					if (!Group.RepeatAsTable)
					{
						ElementGenList elementGenListTo = splitGroupGen1.ElementGenLists[splitGroupGen1.ElementGenLists.Count - 1];
	
						splitMore = true;
	
						// Non-table groups move the overflowing row's elements one at a time,
						// re-estimating after each one.
						while (splitMore && elementGenListFrom.Count > 0)
						{
							ElementGen elementGenFrom = elementGenListFrom[0];
							elementGenListTo.Add(elementGenFrom);
	
							splitGroupGen1.EstimateSize(graphics, maxWidth);
							splitMore = splitGroupGen1.Height <= maxVerticalHeightMM;
		
							if (splitMore)
							{
								elementGenListFrom.RemoveAt(0);

								if (elementGenListFrom.Count == 0)
								{
									splitGroupGen2.ElementGenLists.RemoveAt(0);
								}

								accumulatedHeight = splitGroupGen1.Height;
							}
							else
							{
								elementGenListTo.RemoveAt(elementGenListTo.Count - 1);
								ElementGen splitElementGen1, splitElementGen2;

								// An element that doesn't fit is asked to split into the height
								// left over. Its first part joins the first group, its second part
								// replaces it at the front of the row, and the loop then tries
								// that second part again.
								splitMore = elementGenFrom.SplitToFitVertically(graphics, contentMaxWidth, maxVerticalHeightMM - accumulatedHeight, out splitElementGen1, out splitElementGen2);

								if (splitMore)
								{
									elementGenListTo.Add(splitElementGen1);
									elementGenListFrom[0] = splitElementGen2;
									splitGroupGen1.EstimateSize(graphics, maxWidth);
									accumulatedHeight = splitGroupGen1.Height;
								}
							}
						}
					}

					// Drops the row opened above when nothing from the overflowing row fit.
					if (splitGroupGen1.ElementGenLists[splitGroupGen1.ElementGenLists.Count - 1].Count == 0)
					{
						splitGroupGen1.ElementGenLists.RemoveAt(splitGroupGen1.ElementGenLists.Count - 1);
					}
				}
			}

			// The split succeeds only if the first part ends with a non-empty row.
			bool splitSucceeded = splitGroupGen1.ElementGenLists.Count > 0 && splitGroupGen1.ElementGenLists[splitGroupGen1.ElementGenLists.Count - 1].Count > 0;

			if (splitSucceeded)
			{
				splitGroupGen1.EstimateSize(graphics, maxWidth);
				// Both parts are re-estimated so their sizes match their final rows.
				splitGroupGen2.EstimateSize(graphics, maxWidth);

				g_logger.Debug("Split into {0}.{1} ({2}) and {3}.{4} ({5})", splitGroupGen1.ElementGenLists.Count, splitGroupGen1.ElementGenLists[splitGroupGen1.ElementGenLists.Count - 1].Count, splitGroupGen1.Size,
							   splitGroupGen2.ElementGenLists.Count, splitGroupGen2.ElementGenLists.Count > 0 ? splitGroupGen2.ElementGenLists[splitGroupGen2.ElementGenLists.Count - 1].Count : 0, splitGroupGen2.Size);
				elementGen1 = splitGroupGen1;
				elementGen2 = splitGroupGen2;
			}
			else
			{
				g_logger.Debug("Didn't split");
				elementGen1 = null;
				elementGen2 = null;
			}

			return splitSucceeded;
		}
		/// <summary>
		/// Places the children and records the location, width and stretch flag for Print. Elements
		/// are grouped into lines by the same rule Print uses, and each line goes to ProcessLine at
		/// nameLocation. nameLocation moves down first by the name's height and then by each line's
		/// height.
		/// </summary>
		public override void Process(Graphics graphics, PointF location, float maxWidth, bool stretchToFit)
		{
			m_location = location;
			m_maxWidth = maxWidth;
			m_stretchToFit = stretchToFit;

			float contentMaxWidth = GetMaxContentWidth(m_maxWidth);
			PointF contentLocation = GetContentLocation(m_location);
			PointF backgroundLocation = GetBackgroundLocation(m_location);
			PointF nameLocation = contentLocation;

			if (Element.NameShown)
			{
				ParagraphPainter paragraphPainter = new ParagraphPainter(graphics, ElementStyle.FontStyle, ElementStyle.ParagraphStyle);
				PointF namePoint = nameLocation;

				if (ElementStyle.ParagraphStyle.HorizontalAlignment == HorizontalAlignment.Center)
				{
					namePoint = new PointF(namePoint.X + (m_contentSize.Width - paragraphPainter.Measure(Element.Name, contentMaxWidth).Width) / 2, namePoint.Y);
				}
				else if (ElementStyle.ParagraphStyle.HorizontalAlignment == HorizontalAlignment.Right)
				{
					namePoint = new PointF(namePoint.X + (m_contentSize.Width - paragraphPainter.Measure(Element.Name, contentMaxWidth).Width), namePoint.Y);
				}

				// Rows start below the name's measured height.
				nameLocation.Y += paragraphPainter.Measure(Element.Name, contentMaxWidth).Height;
			}

			// The header row is processed as one line and is never wrapped.
			if (Group.RepeatAsTable)
			{
				ElementGenList line = new ElementGenList();
				float lineWidth = 0, lineAscent = 0, lineDescent = 0;

				foreach (ElementGen elementGen in HeaderElements)
				{
					line.Add(elementGen);

					lineWidth += elementGen.Width;
					lineAscent = Math.Max(lineAscent, elementGen.Height - elementGen.BaselineOffset);
					lineDescent = Math.Max(lineDescent, elementGen.BaselineOffset);
				}

				ProcessLine(graphics, line, true, nameLocation, contentMaxWidth, lineAscent, lineDescent);
				nameLocation.Y += lineAscent + lineDescent;
			}

			foreach (ElementGenList elementGenList in ElementGenLists)
			{
				ElementGenList line = new ElementGenList();
				float lineWidth = 0, lineAscent = 0, lineDescent = 0;

				// Table rows never wrap. Other rows break before an element that would push the
				// line past the content width, but the first element on a line is always placed.
				foreach (ElementGen elementGen in elementGenList)
				{
					if (line.Count > 0 && !Group.RepeatAsTable && elementGen.Width + lineWidth > contentMaxWidth) // is line wider than content area?
					{
						ProcessLine(graphics, line, false, nameLocation, contentMaxWidth, lineAscent, lineDescent);
						nameLocation.Y += lineAscent + lineDescent;

						line.Clear();
						lineWidth = 0;
						lineAscent = 0;
						lineDescent = 0;
					}
					
					line.Add(elementGen);

					lineWidth += elementGen.Width;
					lineAscent = Math.Max(lineAscent, elementGen.Height - elementGen.BaselineOffset);
					lineDescent = Math.Max(lineDescent, elementGen.BaselineOffset);
				}

				ProcessLine(graphics, line, false, nameLocation, contentMaxWidth, lineAscent, lineDescent);
				nameLocation.Y += lineAscent + lineDescent;
			}
		}
		/// <summary>
		/// Lays out one line from left to right, sizing each element's width and vertical offset
		/// before calling its Process.
		/// </summary>
		private void ProcessLine(Graphics graphics, ElementGenList line, bool isTableHeaderLine, PointF elementLocation, float maxContentWidth, float maxAscent, float maxDescent)
		{
			float adjustment = CalcAdjustmentPercentage(line, maxContentWidth);
			float xPos = 0;
			float height = maxAscent + maxDescent;

			for (int index = 0; index < line.Count; index++)
			{
				ElementGen elementGen = line[index];
				bool isTextElement = ((index == line.Count - 1) && (elementGen is TextGen));
				
				// When the last element is a TextGen, it takes whatever width remains. Elements
				// that AllowAdjustment accepts are scaled by the ratio, capped at the remaining
				// width. All others, and every table cell, keep their estimated width. With
				// content 200, a checkbox field of 20 and adjustable elements of 60 and 30, the
				// ratio is (200-20)/90 = 2, giving widths of 20, 120 and 60.
				m_adjusted = isTextElement || AllowAdjustment(elementGen);
				float adjustedWidth = !m_adjusted || Group.RepeatAsTable ? elementGen.Width : Math.Min(maxContentWidth - xPos, elementGen.Width * adjustment);

				if (isTextElement)
				{
					adjustedWidth = maxContentWidth - xPos;
				}

				// Aligns baselines: the offset works out to the line's largest ascent minus this
				// element's ascent, so a line ascent of 12 and an element ascent of 8 give an
				// offset of 4. Table body cells are top-aligned instead.
				PointF relativeElementLocation = new PointF(elementLocation.X + xPos, elementLocation.Y + ((Group.RepeatAsTable && !isTableHeaderLine) ? 0 : height - elementGen.Height + elementGen.BaselineOffset - maxDescent));
				elementGen.Process(graphics, relativeElementLocation, adjustedWidth, m_adjusted);
				xPos += adjustedWidth;
			}
		}
		/// <summary>
		/// Reads the location, width and child positions that Process set. Draws the group
		/// background and name, then for tables the table area and vertical gridlines, then each
		/// line through PrintLine.
		/// </summary>
		public override void Print(object graphics)
		{
			float contentMaxWidth = GetMaxContentWidth(m_maxWidth);
			PointF contentLocation = GetContentLocation(m_location);
			PointF backgroundLocation = GetBackgroundLocation(m_location);

			IBackPainter backPainter = PainterGenerator.GetBackPainter(graphics, ElementStyle.FillStyle, ElementStyle.BorderStyle);
			backPainter.Draw(backgroundLocation, m_backgroundSize);
			PointF nameLocation = contentLocation;

			if (Element.NameShown)
			{
				IParagraphPainter paragraphPainter = new ParagraphPainter(graphics, ElementStyle.FontStyle, ElementStyle.ParagraphStyle);
				PointF namePoint = nameLocation;

				if (ElementStyle.ParagraphStyle.HorizontalAlignment == HorizontalAlignment.Center)
				{
					// A centred name is shifted by half the spare content width and a
					// right-aligned one by all of it. For example, content of 200 and a name of 80
					// give a shift of 60 when centred and 120 when right-aligned.
					namePoint = new PointF(namePoint.X + (m_contentSize.Width - paragraphPainter.Measure(Element.Name, contentMaxWidth).Width) / 2, namePoint.Y);
				}
				else if (ElementStyle.ParagraphStyle.HorizontalAlignment == HorizontalAlignment.Right)
				{
					namePoint = new PointF(namePoint.X + (m_contentSize.Width - paragraphPainter.Measure(Element.Name, contentMaxWidth).Width), namePoint.Y);
				}

				paragraphPainter.Draw(Element.Name, namePoint, contentMaxWidth, m_stretchToFit);
				nameLocation.Y += paragraphPainter.Measure(Element.Name, contentMaxWidth).Height;
			}

			IBackPainter tablePainter = PainterGenerator.GetBackPainter(graphics, m_tableFillStyle, m_tableGridLineStyle);

			if (Group.RepeatAsTable)
			{
				// The table area runs from below the name to the bottom of the content box.
				float height = m_contentSize.Height - (nameLocation.Y - contentLocation.Y);
				tablePainter.Draw(nameLocation, new SizeF(m_contentSize.Width, height));
				ElementGenList line = new ElementGenList();
				float lineWidth = 0;

				foreach (ElementGen elementGen in HeaderElements)
				{
					line.Add(elementGen);
					lineWidth += elementGen.Width;

					// A vertical gridline is drawn at each column edge that falls short of the
					// content width, so the right edge gets none. Columns of 80 and 120 in a width
					// of 200 give one line, at 80.
					if (lineWidth < contentMaxWidth)
					{
						tablePainter.DrawLine(nameLocation.X + lineWidth, nameLocation.Y, nameLocation.X + lineWidth, nameLocation.Y + height);
					}
				}

				PrintLine(graphics, line, true);
			}

			foreach (ElementGenList elementGenList in ElementGenLists)
			{
				ElementGenList line = new ElementGenList();
				float lineWidth = 0;

				foreach (ElementGen elementGen in elementGenList)
				{
					// Uses the same line breaking as Process. The grouping only affects where
					// PrintLine draws table gridlines.
					if (line.Count > 0 && !Group.RepeatAsTable && elementGen.Width + lineWidth > contentMaxWidth) // is line wider than content area?
					{
						PrintLine(graphics, line, false);
						line.Clear();
						lineWidth = 0;
					}
					
					line.Add(elementGen);
					lineWidth += elementGen.Width;
				}

				PrintLine(graphics, line, false);
			}
		}
		/// <summary>
		/// Prints each element at the position Process gave it. For tables it then draws a
		/// horizontal gridline at the lowest element bottom in the line.
		/// </summary>
		private void PrintLine(object graphics, ElementGenList line, bool isTableHeaderLine)
		{
			float maxBottom = 0;

			for (int index = 0; index < line.Count; index++)
			{
				ElementGen elementGen = line[index];
				elementGen.Print(graphics);
				maxBottom = Math.Max(maxBottom, elementGen.Location.Y + elementGen.Height);
			}

			if (Group.RepeatAsTable)
			{
				IBackPainter tablePainter = PainterGenerator.GetBackPainter(graphics, m_tableFillStyle, m_tableGridLineStyle);
				PointF contentLocation = GetContentLocation(m_location);
				
				// Draw horizontal table gridline only if it's above the bottom of the content box.
				if (maxBottom > 0 && maxBottom < contentLocation.Y + m_contentSize.Height)
				{
					tablePainter.DrawLine(contentLocation.X, maxBottom, contentLocation.X + m_contentSize.Width, maxBottom);
				}
			}
		}
		/// <summary>
		/// Returns the factor that makes adjustable widths fill the space that fixed-width elements
		/// leave: (maxContentWidth - fixed) / adjustable. For example, 150 of free space for 100 of
		/// adjustable width gives 1.5.
		/// </summary>
		private float CalcAdjustmentPercentage(ElementGenList line, float maxContentWidth)
		{
			float adjustableWidth = 0;
			float nonAdjustableWidth = 0;

			foreach (ElementGen elementGen in line)
			{
				if (AllowAdjustment(elementGen))
				{
					adjustableWidth += elementGen.Width;
				}
				else
				{
					nonAdjustableWidth += elementGen.Width;
				}
			}

			return (maxContentWidth - nonAdjustableWidth) / adjustableWidth;
		}
		/// <summary>
		/// Checkbox fields and TextGen keep their width, and every other generator may be
		/// stretched.
		/// </summary>
		private bool AllowAdjustment(ElementGen elementGen)
		{
			bool allow;

			if (elementGen is FieldGen)
			{
				FieldGen fieldGen = (FieldGen)elementGen;
				allow = fieldGen.Field.Type != Field.FieldTypes.CheckBox;
			}
			else if (elementGen is TextGen)
			{
				allow = false;
			}
			else
			{
				allow = true;
			}

			return allow;
		}
		public override string ToString() {return base.ToString();}

		/// <summary>
		/// Stretch flag of the element that ProcessLine laid out most recently.
		/// </summary>
		private bool m_adjusted;
		private FieldStyle m_defaultFieldStyle;

		/// <summary>
		/// One list per group repetition, each holding that repetition's child generators in order.
		/// </summary>
		private ElementGenListCollection m_elementGenLists = new ElementGenListCollection();
		/// <summary>
		/// Column header cells, filled only for table groups.
		/// </summary>
		private ElementGenList m_headerElements = new ElementGenList();

		/// <summary>
		/// Created only for table groups, and used to draw the table area and its gridlines.
		/// </summary>
		private FillStyle m_tableFillStyle;
		private LineStyle m_tableGridLineStyle;

		private static Logger g_logger = LogManager.GetLogger(typeof(GroupGen).ToString());
	}
}
