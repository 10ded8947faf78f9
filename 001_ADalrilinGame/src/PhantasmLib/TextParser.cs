/*
 * Parses trimmed text as an invariant-culture integer, allowing a leading sign and throwing
 * FormatException otherwise.
 */
using System.Globalization;

namespace PhantasmLib
{
    public static class TextParser
    {
        public static int getIntFromString(string text)
        {
            return int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
