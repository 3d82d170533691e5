using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace IxroVio
{
    /// <summary>
    /// Turns RTF into plain text: groups and control words are read one by one, the text of
    /// destinations that hold no body text (font and colour tables, pictures, "\*" groups and the
    /// like) is dropped, \par and \line become new lines, \tab a tab, \'hh the ANSI character and
    /// \uN the Unicode character (skipping its \uc fallback characters).
    /// </summary>
    public static class RichTextStripper
    {
        /// <summary>
        /// Compared with the letters of a control word only, without its number; the drop lasts
        /// until the enclosing group closes.
        /// </summary>
        private static readonly HashSet<string> IgnoredDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer",
            "headerl", "headerr", "footerl", "footerr", "listtable", "listoverridetable",
            "rsidtbl", "generator", "themedata", "colorschememapping", "latentstyles", "datastore"
        };

        public static string StripRichTextFormat(string inputRtf)
        {
            // An empty string gives an empty result.
            if (inputRtf == null)
            {
                return null;
            }
            StringBuilder text = new StringBuilder();
            Stack<bool> groups = new Stack<bool>();
            // True while inside a dropped destination.
            bool ignorable = false;
            int ucSkip = 1;
            // Fallback characters still to be swallowed.
            int skip = 0;
            int i = 0;
            while (i < inputRtf.Length)
            {
                char c = inputRtf[i++];
                if (c == '{' || c == '}')
                {
                    // A fallback never runs past a group boundary.
                    skip = 0;
                    if (c == '{')
                    {
                        groups.Push(ignorable);
                    }
                    else if (groups.Count > 0)
                    {
                        // A stray '}' with nothing on the stack leaves the state as it is.
                        ignorable = groups.Pop();
                    }
                }
                else if (c == '\\' && i < inputRtf.Length)
                {
                    char next = inputRtf[i++];
                    if (char.IsLetter(next))
                    {
                        // Starts one back, so the word includes the letter already read into next.
                        int start = i - 1;
                        while (i < inputRtf.Length && char.IsLetter(inputRtf[i]))
                        {
                            i++;
                        }
                        string word = inputRtf.Substring(start, i - start);
                        int paramStart = i;
                        // The number is an optional '-' followed by digits.
                        if (i < inputRtf.Length && inputRtf[i] == '-')
                        {
                            i++;
                        }
                        while (i < inputRtf.Length && char.IsDigit(inputRtf[i]))
                        {
                            i++;
                        }
                        int param;
                        bool hasParam = int.TryParse(inputRtf.Substring(paramStart, i - paramStart), out param);
                        // A single space after the word is its delimiter and is consumed; any
                        // other delimiter stays and is read next as text.
                        if (i < inputRtf.Length && inputRtf[i] == ' ')
                        {
                            i++;
                        }
                        if (IgnoredDestinations.Contains(word))
                        {
                            // For example, in "{\fonttbl{\f0 Arial;}}" the text Arial is dropped.
                            ignorable = true;
                        }
                        else if (word == "uc" && hasParam)
                        {
                            ucSkip = param;
                        }
                        else if (!ignorable)
                        {
                            if (word == "par" || word == "line")
                            {
                                Append(text, '\n', ref skip);
                            }
                            else if (word == "tab")
                            {
                                Append(text, '\t', ref skip);
                            }
                            else if (word == "u" && hasParam)
                            {
                                text.Append((char)(param < 0 ? param + 65536 : param));
                                skip = ucSkip;
                            }
                        }
                    }
                    else if (next == '*')
                    {
                        // Marks the current group as dropped, as in "{\*\generator ...}".
                        ignorable = true;
                    }
                    else if (next == '\'' && i + 1 < inputRtf.Length)
                    {
                        // Exactly two characters are read as hex; a pair that is not hex makes
                        // byte.Parse throw. With fewer than two characters left, this branch is
                        // not taken and the \' is dropped.
                        byte code = byte.Parse(inputRtf.Substring(i, 2), NumberStyles.HexNumber);
                        i += 2;
                        if (!ignorable)
                        {
                            Append(text, Encoding.GetEncoding(1252).GetChars(new[] { code })[0], ref skip);
                        }
                    }
                    else if (!ignorable)
                    {
                        if (next == '\\' || next == '{' || next == '}')
                        {
                            Append(text, next, ref skip);
                        }
                        else if (next == '~')
                        {
                            Append(text, '\u00A0', ref skip);
                        }
                        else if (next == '_')
                        {
                            Append(text, '-', ref skip);
                        }
                        else if (next == '\r' || next == '\n')
                        {
                            // A backslash before a line break counts as a paragraph break.
                            Append(text, '\n', ref skip);
                        }
                    }
                }
                else if (c != '\r' && c != '\n' && !ignorable)
                {
                    // A bare CR or LF is only line wrapping in the source and is dropped. A
                    // backslash that is the last character of the input also lands here and is
                    // kept.
                    Append(text, c, ref skip);
                }
            }
            return text.ToString();
        }

        // A character right after \uN is its fallback and is skipped instead of added.
        private static void Append(StringBuilder text, char c, ref int skip)
        {
            // For example, skip 1 swallows exactly the next character passed in.
            if (skip > 0)
            {
                skip--;
            }
            else
            {
                text.Append(c);
            }
        }
    }
}
