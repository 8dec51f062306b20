/*
 * Splits placeholder text of the form Format(args):Name(args) into a name, a format and their
 * argument lists, filled once by the constructor and read through the properties. The text is cut
 * at a colon outside parentheses, then each half goes through ParseArgs, whose first element
 * becomes the name or format and the rest its arguments.
 */
using System;
namespace ValteNex
{
    /// <remarks>
    /// Placeholder syntax: [Format(FormatParam1,FormatParam2,...):Id(IdParam1,IdParam2,...)]
    /// </remarks>
    public class TemplatePlaceholder
    {
        string name = null;
        string[] nameArgs = null;
        string format = null;
        string[] formatArgs = null;

        public TemplatePlaceholder(string source)
        {
            Parse(source);
        }

        public string Name { get { return name; } }
        public string[] NameArgs { get { return nameArgs; } }
        public string Format { get { return format; } }
        public string[] FormatArgs { get { return formatArgs; } }

        void Parse(string placeholderText)
        {
            // Null or empty text leaves all four fields null, including both argument arrays.
            if (placeholderText == null || placeholderText.Length == 0) return;
            // No support for colon (deviding character) in name and format, except inside paranthesis
            string[] split = String.SplitRespectQuotes(placeholderText, ':', '(', ')', -1);
            // Without a colon the whole text is the name and there is no format; with one, the
            // part before it is the format, so "N2:Price" gives format "N2" and name "Price".
            // Parts past the second are ignored.
            if (split.Length < 2) { name = placeholderText.Trim(); format = null; }
            else { name = split[1].Trim(); format = split[0].Trim(); }
            // Decode arguments of name
            string[] result = ParseArgs(name);
            if (result != null && result.Length > 0)
            {
                name = result[0];
                nameArgs = new string[result.Length - 1];
                for (int i = 1; i < result.Length; i++)
                    nameArgs[i - 1] = result[i];
            }
            else
            {
                nameArgs = new string[0];
            }
            // Decode arguments of format
            result = ParseArgs(format);
            if (result != null && result.Length > 0)
            {
                format = result[0];
                formatArgs = new string[result.Length - 1];
                for (int i = 1; i < result.Length; i++)
                    formatArgs[i - 1] = result[i];
            }
            else
            {
                formatArgs = new string[0];
            }
        }

        string[] ParseArgs(string source)
        {
            if (source == null || source.Length == 0) return null;
            // Parse args for name and format
            int start = source.IndexOf('(');
            if (start == -1) {
                string[] r = new string[1];
                r[0] = source;
                return r;
            }
            int end = source.IndexOf(')');
            if (end == -1) {
                string[] r = new string[1];
                r[0] = source;
                return r;
            }
            string id = source.Substring(0, start).Trim();
            string argsData = source.Substring(start + 1, end - start - 1).Trim();
            if (argsData.Length == 0)
            {
                string[] r = new string[1];
                r[0] = id;
                return r;
            }
            // Arguments are split on commas but not trimmed, so "Date(yyyy, MM)" gives "Date",
            // "yyyy" and " MM".
            string[] args = argsData.Split(',');
            string[] result = new string[args.Length + 1];
            result[0] = id;
            for (int i = 0; i < args.Length; i++) result[i + 1] = args[i];
            return result;
        }

    }
}
