// Stand-in for SpreadsheetGear (not served by any registry): SpreadsheetGear.Drawing.Color.
namespace SpreadsheetGear.Drawing
{
    /// <summary>An ARGB colour, convertible to and from System.Drawing.Color.</summary>
    [System.Serializable]
    public struct Color
    {
        private readonly System.Drawing.Color m_color;

        private Color(System.Drawing.Color color)
        {
            m_color = color;
        }

        /// <summary>Opaque colour from red, green and blue.</summary>
        public static Color FromArgb(int red, int green, int blue)
        {
            return new Color(System.Drawing.Color.FromArgb(red, green, blue));
        }

        public static implicit operator Color(System.Drawing.Color color)
        {
            return new Color(color);
        }

        public static implicit operator System.Drawing.Color(Color color)
        {
            return color.m_color;
        }
    }
}
