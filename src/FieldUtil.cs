/*
 * Reads named values from a Name=Value;Name=Value string. Each getter converts the trimmed value
 * of the first matching pair and falls back to 0, false or DateTime.MinValue when the name is
 * missing or the value does not parse.
 */
using System;
using System.Globalization;

namespace Brabevia
{
    /// <summary>
    /// Name=Value;Name=Value biçimindeki ek alanları okur
    /// </summary>
    public class FieldUtil
    {
        private String Get(String data, String name)
        {
            foreach (String pair in (data ?? "").Split(';'))
            {
                int i = pair.IndexOf('=');
                // i > 0 skips pairs without '=' or with an empty name. Matching is case-sensitive,
                // and for "A=1;A=2" the first pair wins, giving 1.
                if (i > 0 && pair.Substring(0, i).Trim() == name)
                    return pair.Substring(i + 1).Trim();
            }
            return "";
        }

        public int GetInt(String data, String name)
        {
            int i = 0;
            Int32.TryParse(Get(data, name), out i);
            return i;
        }

        public bool GetBool(String data, String name)
        {
            String s = Get(data, name);
            return s == "1" || s == "True";
        }

        public DateTime Datetime(String data, String name)
        {
            DateTime d;
            DateTime.TryParse(Get(data, name), CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
            return d;
        }
    }
}
