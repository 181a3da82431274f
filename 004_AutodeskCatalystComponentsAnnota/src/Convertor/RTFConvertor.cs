using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// Reads the text and the first character format of the RTF a text block holds.
    /// </summary>
    static class RTFConvertor
    {
        /// <summary>
        /// Groups that hold no text: the font and colour tables and the destinations marked "\*".
        /// </summary>
        private static readonly Regex mHiddenGroups = new Regex(@"\{\\(\*|fonttbl|colortbl|stylesheet|info)(?>[^{}]+|\{(?<d>)|\}(?<-d>))*(?(d)(?!))\}");

        private static readonly Regex mControlWords = new Regex(@"\\([a-z]+)(-?\d+)? ?|\\'([0-9a-fA-F]{2})|\\([\\{}])|[{}]|\r|\n");

        /// <summary>
        /// Get the text, a paragraph or line mark ending a line with a carriage return and line feed
        /// </summary>
        /// <param name="rtf">RTF</param>
        /// <returns>Text</returns>
        internal static string GetText(string rtf)
        {
            string body = mHiddenGroups.Replace(rtf, string.Empty);
            StringBuilder text = new StringBuilder();
            int index = 0;
            foreach (Match match in mControlWords.Matches(body))
            {
                text.Append(body, index, match.Index - index);
                index = match.Index + match.Length;
                if (match.Groups[1].Value == "par" || match.Groups[1].Value == "line")
                    text.Append("\r\n");
                else if (match.Groups[1].Value == "tab")
                    text.Append('\t');
                else if (match.Groups[3].Success)
                    text.Append((char)int.Parse(match.Groups[3].Value, NumberStyles.HexNumber));
                else if (match.Groups[4].Success)
                    text.Append(match.Groups[4].Value);
            }
            text.Append(body, index, body.Length - index);
            return text.ToString().TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Get the font size in points, from the first "\fs" (half points); 12 when there is none
        /// </summary>
        /// <param name="rtf">RTF</param>
        /// <returns>Font size</returns>
        internal static float GetFontSize(string rtf)
        {
            int halfPoints;
            return FirstValue(rtf, "fs", out halfPoints) ? halfPoints / 2.0f : 12.0f;
        }

        /// <summary>
        /// Get the name of the first font of the font table
        /// </summary>
        /// <param name="rtf">RTF</param>
        /// <returns>Font name, or an empty string without a font table</returns>
        internal static string GetFontName(string rtf)
        {
            Match font = Regex.Match(rtf, @"\{\\fonttbl\s*\{[^ ;}]*\s([^;}]*);");
            return font.Success ? font.Groups[1].Value.Trim() : string.Empty;
        }

        /// <summary>
        /// Get the colour of the text: the colour table's entry chosen by the first "\cf"
        /// </summary>
        /// <param name="rtf">RTF</param>
        /// <returns>Colour, black without one</returns>
        internal static Color GetFontColor(string rtf)
        {
            int colorIndex;
            Match table = Regex.Match(rtf, @"\{\\colortbl\s*([^}]*)\}");
            if (!table.Success || !FirstValue(rtf, "cf", out colorIndex))
                return Color.Black;

            string[] entries = table.Groups[1].Value.Split(';');
            if (colorIndex >= entries.Length)
                return Color.Black;

            int red, green, blue;
            string entry = entries[colorIndex];
            FirstValue(entry, "red", out red);
            FirstValue(entry, "green", out green);
            FirstValue(entry, "blue", out blue);
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Get the style of the text from the first bold, italic and underline marks
        /// </summary>
        /// <param name="rtf">RTF</param>
        /// <returns>Font style</returns>
        internal static FontStyle GetFontStyle(string rtf)
        {
            string body = mHiddenGroups.Replace(rtf, string.Empty);
            FontStyle style = FontStyle.Regular;
            int value;
            if (FirstValue(body, "b", out value) && value != 0)
                style |= FontStyle.Bold;
            if (FirstValue(body, "i", out value) && value != 0)
                style |= FontStyle.Italic;
            if (FirstValue(body, "ul", out value) && value != 0)
                style |= FontStyle.Underline;
            return style;
        }

        /// <summary>
        /// The value of the first control word of the given name; a word without a value counts as 1
        /// </summary>
        private static bool FirstValue(string rtf, string word, out int value)
        {
            Match match = Regex.Match(rtf, @"\\" + word + @"(-?\d+)?(?![a-z])");
            value = match.Success && match.Groups[1].Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : (match.Success ? 1 : 0);
            return match.Success;
        }
    }
}
