/*
 * Checks an HTML fragment by parsing it with HtmlAgilityPack, with syntax checking on. Success
 * starts as true, and each check the options turn on can only clear it. A structure check fails on
 * any parse error. A link check collects anchor hrefs, either by a regex over the raw text or from
 * the parsed anchors, and then requires each one to be a non-empty, well-formed URI.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace WebApplication.Base.BusinessObject
{
    /// <summary>
    /// Validates HTML fragments (structure and links) before they are published.
    /// </summary>
    public class CHtmlValidatorBase
    {
        /// <summary>
        /// Group 1 captures a double-quoted href, group 2 a single-quoted one and group 3 an
        /// unquoted one that ends at whitespace or '&gt;'.
        /// </summary>
        private static readonly Regex m_anchorHrefPattern = new Regex("<a\\s[^>]*?href\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Checks options.Content as the options ask; empty content is valid.</summary>
        public virtual CHtmlValidationResult Validate(CHtmlValidationOptions options)
        {
            CHtmlValidationResult retVal = new CHtmlValidationResult() { Success = true };
            // Null content is parsed as an empty string, which has no parse errors and no anchors.
            string content = options.Content ?? "";

            HtmlDocument doc = new HtmlDocument();
            doc.OptionCheckSyntax = true;
            doc.LoadHtml(content);

            if (options.IsValidateStructure && doc.ParseErrors != null && doc.ParseErrors.Any())
            {
                retVal.Success = false;
            }

            if (options.IsValidateAnchorLinks)
            {
                string[] hrefs;
                if (options.UseSimpleRegex)
                {
                    // Takes whichever quoting group matched. These values come from the raw text,
                    // so entities such as &amp; stay encoded.
                    hrefs = m_anchorHrefPattern.Matches(content).Cast<Match>()
                        .Select(m => m.Groups[1].Success ? m.Groups[1].Value : (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value))
                        .ToArray();
                }
                else
                {
                    // Parsed anchors have their entities decoded first, so "a?x=1&amp;y=2" is
                    // checked as "a?x=1&y=2".
                    hrefs = doc.DocumentNode.Descendants("a")
                        .Where(n => n.Attributes["href"] != null)
                        .Select(n => HtmlEntity.DeEntitize(n.Attributes["href"].Value))
                        .ToArray();
                }

                if (hrefs.Any(h => !isValidLink(h)))
                {
                    retVal.Success = false;
                }
            }

            return retVal;
        }

        private static bool isValidLink(string href)
        {
            string link = (href ?? "").Trim();
            // An href that is empty or only whitespace fails. Both absolute and relative forms are
            // accepted, so "/help" passes as a relative URI.
            return link != "" && Uri.IsWellFormedUriString(link, UriKind.RelativeOrAbsolute);
        }
    }
}
