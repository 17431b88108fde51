using System.Drawing;
using VeldaTia.FormBuilder.Model.Themes;
using VeldaTia.FormBuilder.Generator;

namespace VeldaTia.FormBuilder.Model.Generator
{
    /// <summary>
    /// Generates page elements of the field type.
    /// </summary>
    public class FieldGen : ElementGen
    {
        private FieldPainterIncludes m_includes;
        private int m_valueIndex;
        private int m_maxValueIndex;
        private float m_descent;

        /// <summary>
        /// Creates a new field generator based on a model element and a theme.
        /// </summary>
        /// <param name="field">The model element to generate.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="parentFillable">Defines whether the parent element is fillable.</param>
        /// <param name="includes">Defines which of the field components have to be included.</param>
        /// <param name="valueIndex">The value index of the field as a part of a repeting group.</param>
        /// <param name="maxValueIndex">The max value index of the fiels as a part of a repeting group.</param>
        public FieldGen(Field field, Theme theme, bool parentFillable, 
            FieldPainterIncludes includes, int valueIndex, int maxValueIndex)
            : base(field, theme.GetStyle(field), parentFillable)
        {
            m_includes = includes;
            m_valueIndex = valueIndex;
            m_maxValueIndex = maxValueIndex;
        }

        /// <summary>
        /// Creates a new field generator based on a model element and a field style.
        /// </summary>
        /// <param name="field">The model element to generate.</param>
        /// <param name="fieldStyle">The field style to apply.</param>
        /// <param name="parentFillable">Defines whether the parent element is fillable.</param>
        /// <param name="includes">Defines which of the field components have to be included.</param>
        /// <param name="valueIndex">The value index of the field as a part of a repeting group.</param>
        /// <param name="maxValueIndex">The max value index of the fiels as a part of a repeting group.</param>
        public FieldGen(Field field, FieldStyle fieldStyle, bool parentFillable,
            FieldPainterIncludes includes, int valueIndex, int maxValueIndex)
            : base(field, fieldStyle, parentFillable)
        {
            m_includes = includes;
            m_valueIndex = valueIndex;
            m_maxValueIndex = maxValueIndex;
        }

        /// <summary>
        /// Protected constructor used for cloning.
        /// </summary>
        /// <param name="fieldGen">The field generator that will be cloned.</param>
        protected FieldGen(FieldGen fieldGen)
            : base(fieldGen)
        {
            // The clone keeps the same includes and value indices, so it measures and draws the
            // same part of a repeating group.
            m_includes = fieldGen.Includes;
            m_valueIndex = fieldGen.ValueIndex;
            m_maxValueIndex = fieldGen.MaxValueIndex;
        }

        /// <summary>
        /// Gets the field element.
        /// </summary>
        public Field Field { get { return (Field)Element; } }

        /// <summary>
        /// Gets the field style.
        /// </summary>
        public FieldStyle FieldStyle { get { return (FieldStyle)ElementStyle; } }
        
        /// <summary>
        /// The field painter inclusion settings.
        /// </summary>
        public FieldPainterIncludes Includes { get { return m_includes; } }

        /// <summary>
        /// The index of the field when part of a repeting group.
        /// </summary>
        public int ValueIndex { get { return m_valueIndex; } }

        /// <summary>
        /// The maximal value index of the field if part of a repeting group.
        /// </summary>
        public int MaxValueIndex { get { return m_maxValueIndex; } }

        /// <summary>
        /// Estimates the size of the element.
        /// </summary>
        /// <param name="graphics">The graphics object to use for measurement.</param>
        /// <param name="maxWidth">The maximal width to consider for measurement.</param>
        public override void EstimateSize(Graphics graphics, float maxWidth)
        {
            float maxContentWidth = GetMaxContentWidth(maxWidth);

            GdiFieldPainter painter = new GdiFieldPainter(graphics, Field, FieldStyle, DefaultEntryMethod);
            // Measuring always uses a GDI+ field painter, while Print picks its painter through
            // PainterGenerator for whatever target it receives.
            SetSizes(painter.Measure(maxContentWidth, Includes, ValueIndex, MaxValueIndex));

            // The descent is only known after measuring, so BaselineOffset stays at the base value
            // until EstimateSize has run.
            m_descent = painter.Descent;
        }

        /// <summary>
        /// Processes the element.
        /// </summary>
        /// <param name="graphics">The graphics object to use.</param>
        /// <param name="location">The location to move to.</param>
        /// <param name="maxWidth">The maximal width.</param>
        /// <param name="stretchToFit">Use stretching to fit maximal width.</param>
        public override void Process(Graphics graphics, PointF location, float maxWidth, bool stretchToFit)
        {
            // Print reads these fields, so Process must run before Print; until then they keep
            // whatever values they had before.
            m_location = location;
            m_maxWidth = maxWidth;
            m_stretchToFit = stretchToFit;

            // Only the background is widened to the full width; without stretching it keeps the
            // size set by SetSizes during EstimateSize.
            if (m_stretchToFit)
            {
                // adjust background width to max width
                m_backgroundSize.Width = m_maxWidth;
            }
        }

        /// <summary>
        /// Prints the element.
        /// </summary>
        /// <param name="graphics">The objet to use.</param>
        public override void Print(object graphics)
        {
            // The content width comes from the width passed to Process, not from the one used in
            // EstimateSize.
            float maxContentWidth = GetMaxContentWidth(m_maxWidth);
            PointF contentLocation = GetContentLocation(m_location);
            PointF backgroundLocation = GetBackgroundLocation(m_location);

            // The background is drawn first so the field content painted next lies on top of it.
            IBackPainter backPainter = PainterGenerator.GetBackPainter(graphics, ElementStyle.FillStyle, ElementStyle.BorderStyle);
            backPainter.Draw(
                backgroundLocation,
                m_backgroundSize);

            IFieldPainter fieldPainter = PainterGenerator.GetFieldPainter(graphics, Field, FieldStyle, DefaultEntryMethod, Fillable);
            fieldPainter.Draw(
                contentLocation,
                maxContentWidth,
                m_stretchToFit,
                Includes,
                ValueIndex,
                MaxValueIndex);
        }

        /// <summary>
        /// Gets the normalized baseline offset.
        /// </summary>
        public override float BaselineOffset
        {
            get
            {
                // The descent is added to the base offset, e.g. a base offset of 4 and a descent
                // of 1 give 5.
                return base.BaselineOffset + m_descent;
            }
        }
    }
}
