using System.Globalization;
using UnityEngine;

namespace Briletec
{
    /// <summary>
    /// Colour helpers; SetAlpha is also used as an extension method.
    /// </summary>
    public static class ColorHelper
    {
        public static Color SetAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        /// <summary>
        /// Channels from 0 to 255.
        /// </summary>
        public static Color ColorFromRGBA(int r, int g, int b, int a)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA", e.g. "#DD0000FF".
        /// </summary>
        public static Color ColorFromHexString(string hex)
        {
            hex = hex.TrimStart('#');
            int r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            int g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            int b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            int a = hex.Length >= 8 ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : 255;
            return ColorFromRGBA(r, g, b, a);
        }
    }
}
