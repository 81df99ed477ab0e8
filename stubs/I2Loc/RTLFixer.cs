// The localisation replacement: a small working stand-in for the localisation package (namespace
// I2.Loc), which can't be had. Only the members the game calls.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class RTLFixer
    {
        /// <summary>
        /// Right-to-left text (written in reading order) put in display order for a renderer that
        /// lays characters out left to right: each line reversed, brackets mirrored, while runs of
        /// digits and Latin text (with the spaces and marks inside them) keep their own order.
        /// Letters are not reshaped into their joined forms.
        /// </summary>
        public static string Fix(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = FixLine(lines[i]);
            }
            return string.Join("\n", lines);
        }

        static string FixLine(string line)
        {
            List<string> pieces = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (!IsLeftToRight(line[i]))
                {
                    pieces.Add(Mirror(line[i]).ToString());
                    i++;
                    continue;
                }
                // A left-to-right run goes on through marks between two of its characters.
                int end = i + 1;
                while (end < line.Length)
                {
                    int next = end;
                    while (next < line.Length && IsRunMark(line[next]))
                    {
                        next++;
                    }
                    if (next < line.Length && IsLeftToRight(line[next]))
                    {
                        end = next + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                pieces.Add(line.Substring(i, end - i));
                i = end;
            }
            pieces.Reverse();
            return string.Concat(pieces);
        }

        static bool IsLeftToRight(char c)
        {
            // Digits of any script, and letters before the Hebrew block (Latin, Greek, Cyrillic...).
            return char.IsDigit(c) || (c < '\u0590' && char.IsLetter(c));
        }

        static bool IsRunMark(char c)
        {
            return c == ' ' || c == '.' || c == ',' || c == ':' || c == '-' || c == '/' || c == '%' || c == '+';
        }

        static char Mirror(char c)
        {
            switch (c)
            {
                case '(': return ')';
                case ')': return '(';
                case '[': return ']';
                case ']': return '[';
                case '{': return '}';
                case '}': return '{';
                case '<': return '>';
                case '>': return '<';
                case '\u00AB': return '\u00BB';
                case '\u00BB': return '\u00AB';
                default: return c;
            }
        }
    }
}
