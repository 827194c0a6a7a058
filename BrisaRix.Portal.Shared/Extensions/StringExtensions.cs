/*
 * Static string helpers for HTML text: two remove markup with regular expressions, and one renames
 * a tag by plain substring replacement.
 */
using System.Text.RegularExpressions;

namespace BrisaRix.Portal.Shared.Extensions;

public static class StringExtensions
{
    public static string StripHtml(this string text)
    {
        // Regex to match HTML tags
        const string pattern = "<.*?>";
        // The lazy match ends each tag at its first '>'. The dot skips newlines, so a tag split
        // across lines is left in place.
        return Regex.Replace(text, pattern, string.Empty);
    }

    public static string ReplaceHtmlTag(this string text, string tagToReplace, string newTag)
    {
        return text.Replace($"<{tagToReplace}", $"<{newTag}")
                    .Replace($"</{tagToReplace}>", $"</{newTag}>");
    }

    public static string StripAboutThisCourseSection(this string html)
    {
        const string pattern = @"<h2>About This Course<\/h2>";
        return Regex.Replace(html, pattern, string.Empty);
    }
}
