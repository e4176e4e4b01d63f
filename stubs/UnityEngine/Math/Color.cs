// Stand-in for Unity's UnityEngine.Color and ColorUtility: not the engine, a plain replacement so the scripts run on .NET.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An RGBA colour with components in 0..1.</summary>
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float i_R, float i_G, float i_B, float i_A)
        {
            r = i_R;
            g = i_G;
            b = i_B;
            a = i_A;
        }

        public Color(float i_R, float i_G, float i_B) : this(i_R, i_G, i_B, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
        public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        /// <summary>Opaque colour from hue, saturation and value (each 0..1; hue 1 is red again).</summary>
        public static Color HSVToRGB(float i_H, float i_S, float i_V) { return HSVToRGB(i_H, i_S, i_V, true); }

        public static Color HSVToRGB(float i_H, float i_S, float i_V, bool i_Hdr)
        {
            Color l_Result = new Color(i_V, i_V, i_V, 1f);
            if (i_S != 0f)
            {
                float l_H6 = (i_H - (float)Math.Floor(i_H)) * 6f;
                int l_Sector = (int)Math.Floor(l_H6) % 6;
                float l_F = l_H6 - (float)Math.Floor(l_H6);
                float l_P = i_V * (1f - i_S);
                float l_Q = i_V * (1f - i_S * l_F);
                float l_T = i_V * (1f - i_S * (1f - l_F));
                switch (l_Sector)
                {
                    case 0: l_Result = new Color(i_V, l_T, l_P); break;
                    case 1: l_Result = new Color(l_Q, i_V, l_P); break;
                    case 2: l_Result = new Color(l_P, i_V, l_T); break;
                    case 3: l_Result = new Color(l_P, l_Q, i_V); break;
                    case 4: l_Result = new Color(l_T, l_P, i_V); break;
                    default: l_Result = new Color(i_V, l_P, l_Q); break;
                }
            }
            if (!i_Hdr)
            {
                l_Result.r = Mathf.Clamp01(l_Result.r);
                l_Result.g = Mathf.Clamp01(l_Result.g);
                l_Result.b = Mathf.Clamp01(l_Result.b);
            }
            return l_Result;
        }

        /// <summary>Hue (0..1), saturation and value of a colour.</summary>
        public static void RGBToHSV(Color i_RGB, out float o_H, out float o_S, out float o_V)
        {
            float l_Max = Math.Max(i_RGB.r, Math.Max(i_RGB.g, i_RGB.b));
            float l_Min = Math.Min(i_RGB.r, Math.Min(i_RGB.g, i_RGB.b));
            float l_Delta = l_Max - l_Min;
            o_V = l_Max;
            o_S = l_Max > 0f ? l_Delta / l_Max : 0f;
            if (l_Delta <= 0f)
            {
                o_H = 0f;
                return;
            }
            float l_H;
            if (l_Max == i_RGB.r)
            {
                l_H = (i_RGB.g - i_RGB.b) / l_Delta;
            }
            else if (l_Max == i_RGB.g)
            {
                l_H = 2f + (i_RGB.b - i_RGB.r) / l_Delta;
            }
            else
            {
                l_H = 4f + (i_RGB.r - i_RGB.g) / l_Delta;
            }
            l_H /= 6f;
            o_H = l_H < 0f ? l_H + 1f : l_H;
        }

        /// <summary>
        /// This compares each component exactly. The stub declares no == or != operator for Color,
        /// unlike Unity, whose == compares two colours approximately and so treats nearly equal
        /// colours as equal.
        /// </summary>
        public bool Equals(Color i_Other) { return r.Equals(i_Other.r) && g.Equals(i_Other.g) && b.Equals(i_Other.b) && a.Equals(i_Other.a); }
        public override bool Equals(object i_Other) { return i_Other is Color && Equals((Color)i_Other); }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        public override string ToString()
        {
            CultureInfo l_Culture = CultureInfo.InvariantCulture;
            return string.Format("RGBA({0}, {1}, {2}, {3})", r.ToString("F3", l_Culture), g.ToString("F3", l_Culture), b.ToString("F3", l_Culture), a.ToString("F3", l_Culture));
        }
    }

    /// <summary>Colours to and from HTML-style hex strings.</summary>
    public static class ColorUtility
    {
        /// <summary>"RRGGBBAA", upper-case, no '#'.</summary>
        public static string ToHtmlStringRGBA(Color i_Color)
        {
            return ToHtmlStringRGB(i_Color) + toByte(i_Color.a).ToString("X2");
        }

        /// <summary>"RRGGBB", upper-case, no '#'.</summary>
        public static string ToHtmlStringRGB(Color i_Color)
        {
            return toByte(i_Color.r).ToString("X2") + toByte(i_Color.g).ToString("X2") + toByte(i_Color.b).ToString("X2");
        }

        /// <summary>
        /// Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name (red, white, ...).
        /// On failure o_Color is default(Color) and the answer is false.
        /// </summary>
        public static bool TryParseHtmlString(string i_HtmlString, out Color o_Color)
        {
            o_Color = default(Color);
            if (string.IsNullOrEmpty(i_HtmlString))
            {
                return false;
            }
            if (i_HtmlString[0] != '#')
            {
                return tryNamed(i_HtmlString.ToLowerInvariant(), out o_Color);
            }
            string l_Hex = i_HtmlString.Substring(1);
            if (l_Hex.Length == 3 || l_Hex.Length == 4)
            {
                string l_Long = string.Empty;
                foreach (char l_Char in l_Hex)
                {
                    l_Long += new string(l_Char, 2);
                }
                l_Hex = l_Long;
            }
            if (l_Hex.Length == 6)
            {
                l_Hex += "FF";
            }
            uint l_Value;
            if (l_Hex.Length != 8 || !uint.TryParse(l_Hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out l_Value))
            {
                return false;
            }
            o_Color = new Color(((l_Value >> 24) & 0xFF) / 255f, ((l_Value >> 16) & 0xFF) / 255f, ((l_Value >> 8) & 0xFF) / 255f, (l_Value & 0xFF) / 255f);
            return true;
        }

        private static bool tryNamed(string i_Name, out Color o_Color)
        {
            string l_Hex;
            switch (i_Name)
            {
                case "red": l_Hex = "#FF0000"; break;
                case "cyan": case "aqua": l_Hex = "#00FFFF"; break;
                case "blue": l_Hex = "#0000FF"; break;
                case "darkblue": l_Hex = "#0000A0"; break;
                case "lightblue": l_Hex = "#ADD8E6"; break;
                case "purple": l_Hex = "#800080"; break;
                case "yellow": l_Hex = "#FFFF00"; break;
                case "lime": l_Hex = "#00FF00"; break;
                case "fuchsia": case "magenta": l_Hex = "#FF00FF"; break;
                case "white": l_Hex = "#FFFFFF"; break;
                case "silver": l_Hex = "#C0C0C0"; break;
                case "grey": case "gray": l_Hex = "#808080"; break;
                case "black": l_Hex = "#000000"; break;
                case "orange": l_Hex = "#FFA500"; break;
                case "brown": l_Hex = "#A52A2A"; break;
                case "maroon": l_Hex = "#800000"; break;
                case "green": l_Hex = "#008000"; break;
                case "olive": l_Hex = "#808000"; break;
                case "navy": l_Hex = "#000080"; break;
                case "teal": l_Hex = "#008080"; break;
                default: o_Color = default(Color); return false;
            }
            return TryParseHtmlString(l_Hex, out o_Color);
        }

        private static byte toByte(float i_Component)
        {
            return (byte)Math.Round(Mathf.Clamp01(i_Component) * 255f);
        }
    }
}
