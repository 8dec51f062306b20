/*
 * String helpers for counted and case-insensitive search and replace, and for extracting
 * substrings between delimiters through TemplateReader. Also highlights matches and splits text
 * while ignoring delimiters inside quotes. Highlight relies on the case-insensitive IndexOf, and
 * every GetSubString variant funnels into the single-pair GetSubStrings.
 */
using System;
using System.IO;
using System.Collections;

namespace ValteNex {
    public static class String {
        public static string Replace(string source, string oldString, string newString, int count) {
            // Each pass searches from the start of the rebuilt string, so Replace("aaa", "a", "b",
            // 2) gives "bba". Text inserted by newString can also be matched again.
            for (int i = 0, oldLength = oldString.Length; i < count; i++) {
                int index = source.IndexOf(oldString);
                if (index == -1) return source;
                source = source.Substring(0, index) + newString + source.Substring(index + oldLength);
            }
            return source;
        }

        public static string GetSubString(string source, string startWith, string endWith) {
            IList l = GetSubStrings(source, startWith, endWith);
            if (l.Count == 0) return null;
            return(string) l[0];

        }

        public static IList GetSubStringsFromFile(string url, string[] startWith, string[] endWith) {
            return GetSubStrings(ValteNex.IO.File.ReadAllText(url), startWith, endWith);
        }

        /// <summary>
        /// startWith and endWith are parallel arrays. Results are grouped by pair, with all matches
        /// of the first pair before those of the second, not in source order.
        /// </summary>
        public static IList GetSubStrings(string source, string[] startWith, string[] endWith) {
            if (startWith.Length != endWith.Length) throw new Exception("startWith.Length != endWith.Length");
            ArrayList al = new ArrayList();
            int il = startWith.Length;
            for(int i = 0;i<il;i++) {
                IList tmp_l = GetSubStrings(source, startWith[i], endWith[i]);
                foreach(string s in tmp_l) al.Add(s);
            }
            return al;
        }

        public static IList GetSubStrings(string source, string startWith, string endWith) {
            ArrayList l = new ArrayList();
            TemplateReader tr = new TemplateReader(source, startWith, endWith);
            while (tr.MoveNext()) l.Add(tr.CurrentName);
            tr = null;
            return l;
        }

        #region fastest string functions

        public static int IndexOf(string source, string find, bool ignoreCase) {
            return IndexOf(source, find, 0, ignoreCase);
        }

        public static int IndexOf(string source, string find, int startIndex, bool ignoreCase) {
            // An empty source or find gives -1 even when case matters, unlike string.IndexOf,
            // which finds an empty string at startIndex.
            if (source.Length == 0 || find.Length == 0) return -1;
            if (!ignoreCase) return source.IndexOf(find, startIndex);

            // IndexOfAny jumps to either case of find's first character, for example 'a' or 'A'
            // for "Ab".
            char[] start = { find.Substring(0, 1).ToLower()[0], find.Substring(0, 1).ToUpper()[0] };

            string lower = find.ToLower();
            string upper = find.ToUpper();

            for (int index = startIndex; (index = source.IndexOfAny(start, index)) > -1; index++) {
                // No full window fits from here on, so the search ends.
                if (index + find.Length > source.Length) {
                    break;
                }

                string tmp = source.Substring(index, find.Length);
                string tmpcmp;
                // The window is folded to the case its first character matched. In "xaB" the
                // window "aB" starts with 'a', so it is lowercased to "ab", equals find's
                // lowercase form, and index 1 is returned.
                if (tmp[0] == start[0]) {
                    tmp = tmp.ToLower();
                    tmpcmp = lower;
                }
                else {
                    tmp = tmp.ToUpper();
                    tmpcmp = upper;
                }

                if (tmp == tmpcmp) {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Replaces all occurances of find with replace in source.
        /// </summary>
        public static string Replace(string source, string find, string replace, bool ignoreCase) {
            // Also keeps Substring(0, 1) below from failing on an empty find.
            if (find.Length == 0) return source;
            if (!ignoreCase) return source.Replace(find, replace);

            char[] start = { find.Substring(0, 1).ToLower()[0], find.Substring(0, 1).ToUpper()[0] };

            string lower = find.ToLower();
            string upper = find.ToUpper();

            for (int index = 0; (index = source.IndexOfAny(start, index)) > -1;) {
                if (index + find.Length > source.Length) {
                    break;
                }

                string tmp = source.Substring(index, find.Length);
                string tmpcmp;
                if (tmp[0] == start[0]) {
                    tmp = tmp.ToLower();
                    tmpcmp = lower;
                }
                else {
                    tmp = tmp.ToUpper();
                    tmpcmp = upper;
                }

                if (tmp == tmpcmp) {
                    source = source.Substring(0, index) + replace + source.Substring(index + tmp.Length);
                    // Scanning resumes after the inserted text, so a replacement containing find
                    // is not replaced again.
                    index += replace.Length;
                }
                else {
                    index++;
                }
            }
            return source;
        }
        #endregion

        public static string Highlight(string source, string highlight, string openTag, string closeTag, bool ignoreCase) {

            int index = 0;
            while ((index = String.IndexOf(source, highlight, index, ignoreCase)) > -1) {
                // The matched text is copied from source and keeps its own case. Highlighting
                // "CAT" in "a cat" case-insensitively with <b> and </b> gives "a <b>cat</b>".
                source = source.Substring(0, index) + openTag + source.Substring(index, highlight.Length) + closeTag + source.Substring(highlight.Length + index);
                // Skips past the tags and the match so the wrapped text is not found again.
                index += openTag.Length + highlight.Length + closeTag.Length;
            }
            return source;


        }

        /// <summary>
        /// Splits a string into a string array using the provided delimiter, but respecting the quotedChar
        /// </summary>
        /// <param name="source">The string to split</param>
        /// <param name="delimiter">The delimiter</param>
        /// <param name="quote">The quote char</param>
        public static string[] SplitRespectQuotes(string source, char delimiter, char quote) {
            return SplitRespectQuotes(source, delimiter, quote, quote, -1);
        }

        /// <summary>
        /// Splits a string into a string array using the provided delimiter, but respecting the open and close quote char
        /// </summary>
        /// <param name="source">The string to split</param>
        /// <param name="delimiter">The delimiter</param>
        /// <param name="openQuote">The open quote char</param>
        /// <param name="closeQuote">The close quote char</param>
        /// <param name="limit">the max limit of strings to create</param>
        public static string[] SplitRespectQuotes(string source, char delimiter, char openQuote, char closeQuote, int limit) {
            bool quoted = false;
            int index = 0;
            System.Collections.ArrayList l = new ArrayList();

            for (int i = 0; i < source.Length; i++) {
                // Once limit - 1 pieces exist, the scan stops and the rest of source, delimiters
                // and all, becomes the last piece. A limit of 1 returns source whole, and 0 or -1
                // means no limit.
                if (limit > -1 && l.Count == limit - 1) {
                    break;
                }
                else if (openQuote == closeQuote && source[i] == openQuote) {
                    quoted = !quoted;
                }
                else if (source[i] == openQuote) {
                    quoted = true;
                }
                else if (source[i] == closeQuote) {
                    quoted = false;
                }
                else if (source[i] == delimiter) {
                    if (!quoted) {
                        l.Add(source.Substring(index, i - index));
                        index = i + 1;
                    }
                }
            }

            // A trailing delimiter adds no empty last piece, so "a," gives just a. An empty source
            // gives an empty array.
            if (index < source.Length) l.Add(source.Substring(index));
            return (string[])l.ToArray(typeof(string));


        }
    }
}
