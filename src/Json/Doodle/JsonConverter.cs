/*
 * Turns objects into JSON text and back. Serialize maps the object into the generic structure and
 * then walks it with write. Deserialize runs parse over the text with one cursor, i, that each
 * nested call moves past what it has read, and then maps the result to T. The parser accepts
 * missing or trailing commas and ignores any text after the first value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Json.Doodle
{
    /// <summary>
    /// JSON text over the generic structure of the mappers: objects are Dictionary&lt;string, object&gt;,
    /// arrays List&lt;object&gt;, numbers long or double. DateTime is written as a round-trip ("o")
    /// string, which Convert.ChangeType reads back to the same value.
    /// </summary>
    public static class JsonConverter
    {
        public static string Serialize(object o)
        {
            StringBuilder sb = new StringBuilder();
            write(sb, o.FromObjectToJsonStructure());
            return sb.ToString();
        }

        /// <summary>
        /// Text that is not JSON throws (FormatException, or IndexOutOfRangeException when it ends early).
        /// </summary>
        public static T Deserialize<T>(string s)
        {
            int i = 0;
            return parse(s, ref i).FromJsonStructureToObject<T>();
        }

        private static void write(StringBuilder sb, object o)
        {
            // DateTime is tested before the fallback because it is not primitive. bool is tested
            // before it because Convert.ToString would write "True". The fallback writes numbers
            // with the invariant culture, so 1.5 stays "1.5".
            if (o == null)
                sb.Append("null");
            else if (o is string || o is DateTime)
                writeString(sb, o is DateTime ? ((DateTime)o).ToString("o") : (string)o);
            else if (o is bool)
                sb.Append((bool)o ? "true" : "false");
            else if (o is IDictionary)
            {
                IDictionary d = (IDictionary)o;
                sb.Append('{');
                foreach (DictionaryEntry e in d)
                {
                    // A comma goes before every entry but the first. The last character is '{'
                    // only right after the opening brace, because every written value ends in some
                    // other character.
                    if (sb[sb.Length - 1] != '{')
                        sb.Append(',');
                    // Keys must be strings; any other key type throws InvalidCastException at this
                    // cast.
                    writeString(sb, (string)e.Key);
                    sb.Append(':');
                    write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (o is IList)
            {
                sb.Append('[');
                foreach (object e in (IList)o)
                {
                    // The same first-element test as for objects, with '[' in place of '{'.
                    if (sb[sb.Length - 1] != '[')
                        sb.Append(',');
                    write(sb, e);
                }
                sb.Append(']');
            }
            else
                sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
        }

        private static void writeString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            sb.Append('"');
        }

        private static object parse(string s, ref int i)
        {
            char c = skip(s, ref i);
            if (c == '{')
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                // The loop stops at the closing brace, and the i++ after it steps past that brace.
                for (i++; skip(s, ref i) != '}'; )
                {
                    string key = (string)parse(s, ref i);
                    if (skip(s, ref i) != ':')
                        throw new FormatException("':' expected at " + i);
                    i++;
                    // A key that appears twice keeps its last value.
                    d[key] = parse(s, ref i);
                    if (skip(s, ref i) == ',')
                        i++;
                }
                i++;
                return d;
            }
            if (c == '[')
            {
                List<object> l = new List<object>();
                for (i++; skip(s, ref i) != ']'; )
                {
                    l.Add(parse(s, ref i));
                    if (skip(s, ref i) == ',')
                        i++;
                }
                i++;
                return l;
            }
            if (c == '"')
            {
                StringBuilder sb = new StringBuilder();
                for (i++; s[i] != '"'; i++)
                {
                    if (s[i] != '\\')
                        sb.Append(s[i]);
                    else if ((c = s[++i]) == 'u')
                    {
                        sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16));
                        // i is on the 'u', so adding 4 leaves it on the last hex digit, and the
                        // loop's i++ moves past it.
                        i += 4;
                    }
                    else
                        sb.Append(c);
                }
                i++;
                return sb.ToString();
            }
            foreach (string word in new[] { "true", "false", "null" })
            {
                if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
                {
                    i += word.Length;
                    return word == "null" ? null : (object)(word == "true");
                }
            }
            int start = i;
            // Reads every character that can belong to a number. For example, "-12" returns the
            // long -12, and "1.5e3" contains 'e' and returns the double 1500.
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
                i++;
            string number = s.Substring(start, i - start);
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
                return double.Parse(number, CultureInfo.InvariantCulture);
            return long.Parse(number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Skips white space and returns the next character; the end of the text throws.
        /// </summary>
        private static char skip(string s, ref int i)
        {
            // Reaching the end of the text throws IndexOutOfRangeException, which is how text that
            // ends early fails.
            while (char.IsWhiteSpace(s[i]))
                i++;
            return s[i];
        }
    }
}
