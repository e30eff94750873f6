/*
 * Turns HTML into plain text in two passes. HtmlSanitizer first cleans the markup and keeps only
 * href attributes, then a regex removes any tags that remain. Null or empty input is returned
 * unchanged.
 */
using System.Text.RegularExpressions;
using Ganss.Xss;

namespace Ews.Extensions;

internal static class CalendarHtmlSanitizer
{
    /// <summary>
    /// The non-greedy pattern removes each &lt;...&gt; separately rather than everything from the
    /// first &lt; to the last &gt;.
    /// </summary>
    private static readonly Regex _htmlRegex = new("<.*?>", RegexOptions.Compiled);
    public static string RemoveHTMLTags(string html)
    {
        return string.IsNullOrEmpty(html) ? html : _htmlRegex.Replace(Sanitize(html), string.Empty);
    }

    private static string Sanitize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // A new sanitizer is configured on every call.
        var sanitizer = new HtmlSanitizer();
        sanitizer.AllowedAttributes.Clear();
        sanitizer.AllowedAttributes.Add("href");
        sanitizer.DisallowCssPropertyValue.Replace("mso-*", string.Empty);
        return sanitizer.Sanitize(text);
    }
}
