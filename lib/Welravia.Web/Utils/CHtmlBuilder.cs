using System.Text;

namespace Welravia.Web.Utils
{
    /// <summary>
    /// Builds a piece of HTML from chained parts.
    /// </summary>
    public class CHtmlBuilder
    {
        private readonly StringBuilder m_html = new StringBuilder();

        /// <summary>
        /// Appends markup or text as it is; returns this builder.
        /// </summary>
        public CHtmlBuilder AddText(string text)
        {
            m_html.Append(text);
            return this;
        }

        /// <summary>
        /// The HTML built so far.
        /// </summary>
        public override string ToString()
        {
            return m_html.ToString();
        }
    }
}
