namespace Welravia.Library.Base
{
    /// <summary>
    /// Page element identifiers.
    /// </summary>
    public static class Pages
    {
        /// <summary>
        /// Elements of a page.
        /// </summary>
        public static class Page
        {
            /// <summary>
            /// The input lines of a filter page; the value is the line number.
            /// </summary>
            public enum CPageElements
            {
                InputLine2 = 2,
                InputLine4 = 4,
                InputLine6 = 6,
                InputLine8 = 8,
                InputLine10 = 10,
                InputLine12 = 12,
                InputLine14 = 14,
                InputLine16 = 16,
                InputLine18 = 18,
                InputLine20 = 20,
                InputLine22 = 22,
                InputLine24 = 24,
                InputLine26 = 26,
                InputLine28 = 28,
                InputLine30 = 30,
                InputLine32 = 32
            }
        }
    }
}
