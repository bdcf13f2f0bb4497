using System;
using System.ComponentModel;
using UnityEngine;


namespace TALMERA
{
    /// <summary>
    /// Selected color class.
    /// </summary>
    [System.Serializable]
    public struct Color : IFormattable
    {
        /// <summary>
        /// The empty color.
        /// </summary>
        public static readonly Color Empty = new Color();

        /// <summary>
        /// The white color.
        /// </summary>
        public static readonly Color White = new Color(255, 255, 255);

        /// <summary>
        /// The black color.
        /// </summary>
        public static readonly Color Black = new Color(0, 0, 0);
        
        /// <summary>
        /// The red color.
        /// </summary>
        public static readonly Color RedColor = new Color(255, 0, 0);

        /// <summary>
        /// Each component is kept in 0..255 by the setters and the int constructors.
        /// </summary>
        private int red;              //!< the red of argb
        private int green;            //!< the green of argb
        private int blue;             //!< the blue of argb
        private int alpha;            //!< the alpha of argb

        /// <summary>
        /// Packed RGBA representation of the color.
        /// </summary>
        public uint RGBA
        {
            // Packs as RRGGBBAA, e.g. (255,0,0,255) gives 0xFF0000FF.
            get { return (uint)(red << 24 | green << 16 | blue << 8 | alpha); }
        }

        public uint ARGB
        {
            // Packs as AARRGGBB, e.g. (255,0,0,255) gives 0xFFFF0000.
            get { return (uint)(alpha << 24 | red << 16 | green << 8 | blue); }
        }

        /// <summary>
        /// Returns the red of the color.
        /// </summary>
        [Description("Red component.")]
        public int Red
        {
            get
            {
                return red;
            }
            set
            {
                // Clamps rather than throws: 300 is stored as 255 and -5 as 0.
                red = value > 255 ? 255 : value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Returns the green of the color.
        /// </summary>
        [Description("Green component.")]
        public int Green
        {
            get
            {
                return green;
            }
            set
            {
                green = value > 255 ? 255 : value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Returns the blue of the color.
        /// </summary>
        [Description("Blue component.")]
        public int Blue
        {
            get
            {
                return blue;
            }
            set
            {
                blue = value > 255 ? 255 : value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Returns the alpha of the color.
        /// </summary>
        [Description("Alpha component.")]
        public int Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                alpha = value > 255 ? 255 : value < 0 ? 0 : value;
            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="R">The red component of color.</param>
        /// <param name="G">The green component of color.</param>
        /// <param name="B">The blue component of color.</param>   
        /// <remarks>Alpha is 255(opaque).</remarks>
        public Color( int R, int G, int B)
        {
            red = R > 255 ? 255 : R < 0 ? 0 : R;
            green = G > 255 ? 255 : G < 0 ? 0 : G;
            blue = B > 255 ? 255 : B < 0 ? 0 : B;
            // The three-argument form is always fully opaque.
            alpha = 255;
        }		
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="R">The red component of color.</param>
        /// <param name="G">The green component of color.</param>
        /// <param name="B">The blue component of color.</param>
        /// <param name="A">The alpha component of color.</param>
        public Color( int R, int G, int B, int A)
        {
            red = R > 255 ? 255 : R < 0 ? 0 : R;
            green = G > 255 ? 255 : G < 0 ? 0 : G;
            blue = B > 255 ? 255 : B < 0 ? 0 : B;
            alpha = A > 255 ? 255 : A < 0 ? 0 : A;
        }

        public Color(string argb)
        {
            // Input that is null or not exactly 8 characters gives opaque white instead of
            // throwing.
            if (argb == null || argb.Length != 8)
            {
                red = 255;
                green = 255;
                blue = 255;
                alpha = 255;
                return;
            }

            // Reads the text as AARRGGBB, e.g. "80FF0000" gives alpha 128, red 255, green 0, blue
            // 0.
            string sAlpha = argb.Substring(0, 2);
            string sRed = argb.Substring(2, 2);
            string sGreen = argb.Substring(4, 2);
            string sBlue = argb.Substring(6, 2);

            // Convert.ToInt32 with base 16 throws FormatException when a pair is not hex digits.
            alpha = Convert.ToInt32(sAlpha, 16);
            red = Convert.ToInt32(sRed, 16);
            green = Convert.ToInt32(sGreen, 16);
            blue = Convert.ToInt32(sBlue, 16);
        }
        
        /// <summary>
        /// Returns true if the two Colors are equal.
        /// RGBA
        /// </summary>
        public override bool Equals(object obj)
        {
            // Only another TALMERA.Color can be equal; a UnityEngine.Color never is.
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else 
            {
                return this == (Color)obj;
            }
        }
        
        /// <summary>
        /// Returns the hash code for this color.
        /// </summary>
        /// <returns>An integer value specifying the hash code for this color.</returns>
        public override int GetHashCode()
        {
            // Built from the same four components that == compares, so equal colours always hash
            // the same.
            return Red.GetHashCode() ^
                   Green.GetHashCode() ^
                   Blue.GetHashCode() ^
                   Alpha.GetHashCode();
        }

        /// <summary>
        /// Return the string value of this object.
        /// </summary>
        /// <returns>string.</returns>
        public override string ToString()
        {
            return ToString(null, null);
        }
        
        /// <summary>
        /// Returns the value of this Color as a string.
        /// </summary>
        /// <param name="format">语言环境的标准类.</param>
        /// <param name="formatProvider">表示特定区域性的格式设置信息的IFormatibleProvider.</param>
        /// <returns>string.</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The format and provider are not used; the output is always "(r, g, b, a)".
            return String.Format("({0}, {1}, {2}, {3})", new object[] { red, green, blue, alpha });
        }

        public UnityEngine.Color UnityValue
        {
            get
            {
                // Maps 0..255 onto 0..1, e.g. 128 becomes about 0.502.
                return new UnityEngine.Color(red / 255f, green / 255f, blue / 255f, alpha / 255f);
            }
        }

        public static bool operator ==(Color item1, Color item2)
        {
            return (item1.Red == item2.Red) && (item1.Green == item2.Green) && (item1.Blue == item2.Blue) && (item1.alpha == item2.alpha);
        }

        public static bool operator !=(Color item1, Color item2)
        {
            return (item1.Red != item2.Red) || (item1.Green != item2.Green) || (item1.Blue != item2.Blue) || (item1.alpha != item2.alpha);
        }

    }
}
