using System;

namespace VeldaTia.FormBuilder.Generator
{
    /// <summary>
    /// Converts the model's units (inches, pixels at 96 per inch) to and from
    /// the millimetres the painters work in.
    /// </summary>
    public static class UnitUtils
    {
        private const float MM_PER_INCH = 25.4F;
        private const float PIXELS_PER_INCH = 96F;

        /// <summary>
        /// Example: 8.5 inches is 215.9 mm. The decimal is narrowed to float before multiplying.
        /// </summary>
        public static float InchToMM(decimal inches)
        {
            return (float) inches * MM_PER_INCH;
        }

        public static decimal InchFromMM(decimal mm)
        {
            return mm / (decimal) MM_PER_INCH;
        }

        public static float PixelToMM(decimal pixels)
        {
            return PixelToMM((float) pixels);
        }

        /// <summary>
        /// 96 pixels make one inch, so 96 pixels give 25.4 mm and 1 pixel about 0.265 mm.
        /// </summary>
        public static float PixelToMM(float pixels)
        {
            return pixels * MM_PER_INCH / PIXELS_PER_INCH;
        }
    }
}
