/*
 * Contract for measuring and drawing a field, where flags pick its name or value parts and an
 * index selects one of several values.
 */
using System;
using System.Drawing;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// These are flags, so NameAndValue is Name | Value and All sets every bit of a ushort.
	/// </summary>
	[Flags] public enum FieldPainterIncludes {Name = 1, Value = 2, NameAndValue = 3, All = ushort.MaxValue}

	public interface IFieldPainter
	{
		SizeF Measure(float maxWidth, FieldPainterIncludes includes, int valueIndex, int maxValueIndex);
		void Draw(PointF location, float maxWidth, bool stretchToFit, FieldPainterIncludes includes, int valueIndex, int maxValueIndex);
	}
}
