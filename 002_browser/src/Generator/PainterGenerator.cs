using System;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Themes;
using System.Reflection;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	///  Summary description for PainterGenerator.
	/// </summary>
	public static class PainterGenerator
	{
		private static readonly string PDF_DRAWING_TYPE_NAME = "TallComponents.PDF.Layout.Paragraphs.Drawing";
		/// <summary>
		/// The drawing type lives in another assembly, so Type.GetType needs the assembly-qualified
		/// form; the bare name in PDF_DRAWING_TYPE_NAME is only for comparing against FullName.
		/// </summary>
		private static readonly string PDF_DRAWING_TYPE_ASSEMBLY_NAME = PDF_DRAWING_TYPE_NAME + ",TallComponents.PDF.Layout";

		private static readonly string PDF_BACK_PAINTER_TYPE_NAME = "VeldaTia.FormBuilder.Generator.PdfBackPainter";
		private static readonly string PDF_STRING_PAINTER_TYPE_NAME = "VeldaTia.FormBuilder.Generator.PdfStringPainter";
		private static readonly string PDF_FIELD_PAINTER_TYPE_NAME = "VeldaTia.FormBuilder.Generator.PdfFieldPainter";

		/// <summary>
		/// Get the correct back painter for the type of graphics context provided.
		/// </summary>
		/// <param name="graphics">the context we are drawing the paragraph into (usually a System.Drawing.Graphics context or a PdfDrawing context)</param>
		/// <param name="fillStyle">the back fill style</param>
		/// <param name="lineStyle">the border line style used</param>
		/// <returns>an IBackPainter instance</returns>
		public static IBackPainter GetBackPainter(object graphics, FillStyle fillStyle, LineStyle lineStyle)
		{
			// A null graphics fails this test, which is why the null check comes after it.
			if (graphics is System.Drawing.Graphics)
				return new GdiBackPainter((System.Drawing.Graphics) graphics, fillStyle, lineStyle);
			else if (graphics != null)
			{
				if (IsGraphicsPdfDrawing(graphics))
				{
					// A name without an assembly part is looked up only in the calling assembly
					// and mscorlib, so the PDF painters must stay in this assembly; throwOnError
					// makes a missing type throw rather than return null.
					Type painterType = Type.GetType(PDF_BACK_PAINTER_TYPE_NAME, true, false);
					// PdfBackPainter must declare a public constructor with exactly these
					// parameter types in this order, or no constructor is found.
					ConstructorInfo constructorInfo = painterType.GetConstructor(new Type[] { PdfDrawingType, typeof(FillStyle), typeof(LineStyle) });
					return (IBackPainter) constructorInfo.Invoke(new object[] { graphics, fillStyle, lineStyle });
				}
				else
				{
					throw new InvalidOperationException("Unknown graphics type: " + graphics.GetType().FullName);
				}
			}
			else
				throw new NullReferenceException("graphics is null");
		}

		/// <summary>
		/// Get the correct string painter for the type of graphics context provided.
		/// </summary>
		/// <param name="graphics">the context we are drawing the paragraph into (usually a System.Drawing.Graphics context or a PdfDrawing context)</param>
		/// <returns>an IStringPainter instance</returns>
		public static IStringPainter GetStringPainter(object graphics, FontStyle fontStyle, ParagraphStyle paragraphStyle)
		{
			if (graphics is System.Drawing.Graphics)
				return new GdiStringPainter((System.Drawing.Graphics) graphics, fontStyle, paragraphStyle);
			else if (graphics != null)
			{
				if (IsGraphicsPdfDrawing(graphics))
				{
					Type painterType = Type.GetType(PDF_STRING_PAINTER_TYPE_NAME, true, false);
					ConstructorInfo constructorInfo = painterType.GetConstructor(new Type[] {PdfDrawingType, typeof(FontStyle), typeof(ParagraphStyle) });
					return (IStringPainter) constructorInfo.Invoke(new object[] {graphics, fontStyle, paragraphStyle});
				}
				else
				{
					throw new InvalidOperationException("Unknown graphics type: " + graphics.GetType().FullName);
				}
			}
			else
				throw new NullReferenceException("graphics is null");
		}
		
		/// <summary>
		/// Get the correct paragraph painter for the type of graphics context provided.
		/// </summary>
		/// <param name="graphics">the context we are drawing the paragraph into (usually a System.Drawing.Graphics context or a PdfDrawing context)</param>
		/// <returns>an IParagraphPainter instance</returns>
		public static IParagraphPainter GetParagraphPainter(object graphics, FontStyle fontStyle, ParagraphStyle paragraphStyle)
		{
			// No dispatch on the graphics type here; ParagraphPainter receives the context as
			// given.
			return new ParagraphPainter(graphics, fontStyle, paragraphStyle);
		}

		public static IFieldPainter GetFieldPainter(object graphics, Field field, FieldStyle fieldStyle, Element.EntryMethods defaultEntryMethods, bool fillable)
		{
			// The fillable flag is passed only to the PDF field painter; the GDI painter never
			// receives it.
			if (graphics is System.Drawing.Graphics)
				return new GdiFieldPainter((System.Drawing.Graphics) graphics, field, fieldStyle, defaultEntryMethods);
			else if (graphics != null)
			{
				if (IsGraphicsPdfDrawing(graphics))
				{
					Type painterType = Type.GetType(PDF_FIELD_PAINTER_TYPE_NAME, true, false);
					ConstructorInfo constructorInfo = painterType.GetConstructor(new Type[] {PdfDrawingType, typeof(Field), typeof(FieldStyle), typeof(Element.EntryMethods), typeof(bool)});
					return (IFieldPainter) constructorInfo.Invoke(new object[] {graphics, field, fieldStyle, defaultEntryMethods, fillable} );
				}
				else
				{
					throw new InvalidOperationException("Unknown graphics type: " + graphics.GetType().FullName);
				}
			}
			else
				throw new NullReferenceException("graphics is null");
		}
		
		private static bool IsGraphicsPdfDrawing(object graphics)
		{
			// Matches the exact full type name only, so a subclass of the PDF drawing type is
			// rejected as an unknown graphics type.
			return graphics.GetType().FullName == PDF_DRAWING_TYPE_NAME;
		}
		
		/// <summary>
		/// Resolved again on every access, with no caching.
		/// </summary>
		private static Type PdfDrawingType
		{
			get { return Type.GetType(PDF_DRAWING_TYPE_ASSEMBLY_NAME, true, false); }
		}
	}
}
