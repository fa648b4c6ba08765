using System;
using Microsoft.Xna.Framework;

namespace Terraria
{

    public partial class Main : Game
    {
        /// <summary>
        /// 退出程序
        /// </summary>
        protected void QuitGame()
        {
            this.Exit();
        }
        /// <summary>
        /// 取得随机颜色方法
        /// </summary>
        protected Color randColor()
        {
            var c = 0;//红颜色
            var i = 0;//绿颜色
            var j = 0;//蓝颜色
            //三色之和不超过 sectionHeight 时重新取值，以排除过暗的颜色
            while (c + j + i <= sectionHeight)
            {
                c = rand.Next(256);
                i = rand.Next(256);
                j = rand.Next(256);
            }
            // The alpha channel is taken from maxPlayers.
            return new Color(c, i, j, maxPlayers);
        }

        /// <summary>
        ///convert hsl into rgb
        /// </summary>
        /// <param name="Hue">[0-1]</param>
        /// <param name="Saturation">[0-1]</param>
        /// <param name="Luminosity">[0-1]</param>
        public static Color hslToRgb(float Hue, float Saturation, float Luminosity)
        {
            byte R, G, B;

            if (Saturation == 0)
            {
                R = (byte)Math.Round(Luminosity * 255d);
                G = (byte)Math.Round(Luminosity * 255d);
                B = (byte)Math.Round(Luminosity * 255d);
            }
            else
            {
                var h = Hue;

                double t2;

                if (Luminosity < 0.5)
                {
                    t2 = Luminosity * (1d + Saturation);
                }
                else
                {
                    t2 = Luminosity + Saturation - Luminosity * Saturation;
                }

                double t1 = 2d * Luminosity - t2;

                // The red and blue hues are offset by one third of the circle. For hue 0,
                // saturation 1 and lightness 0.5, t1 is 0 and t2 is 1, which gives pure red (255,
                // 0, 0).
                double tR = h + (1d / 3d);
                double tG = h;
                double tB = h - (1d / 3d);

                tR = hue2rgb(tR, t1, t2);
                tG = hue2rgb(tG, t1, t2);
                tB = hue2rgb(tB, t1, t2);

                R = (byte)Math.Round(tR * 255d);
                G = (byte)Math.Round(tG * 255d);
                B = (byte)Math.Round(tB * 255d);
            }

            return new Color(R, G, B);
        }
        /// <summary>
        /// hue2rgb helper function
        /// </summary>
        public static double hue2rgb(double c, double t1, double t2)
        {
            // A single wrap is enough because callers pass the hue shifted by at most one third
            // from a 0 to 1 value.
            if (c < 0) c++;
            if (c > 1) c--;

            if (6d * c < 1) return t1 + (t2 - t1) * 6d * c;

            if (2d * c < 1) return t2;

            if (3d * c < 2) return t1 + (t2 - t1) * ((2d / 3d) - c) * 6d;

            return t1;
        }
        /// <summary>
        /// Convert a rgb color to hsl
        /// </summary>
        public static Vector3 rgbToHsl(Color newColor)
        {
            float R = (float)newColor.R;
            float G = (float)newColor.G;
            float B = (float)newColor.B;

            R /= 255f;
            G /= 255f;
            B /= 255f;

            float vMax = Math.Max(R, G);
            vMax = Math.Max(vMax, B);
            float vMin = Math.Min(R, G);
            vMin = Math.Min(vMin, B);

            float H = 0;
            float S;
            float L = (vMax + vMin) / 2f;

            // Greys have no hue, so hue and saturation are both zero.
            if (vMax == vMin)
            {
                S = H = 0;
            }
            else
            {
                float Delta = vMax - vMin;

                // The lightness above or below one half picks the saturation formula, so S stays
                // within 0 to 1.
                S = ((L > 0.5) ? Delta / (2f - vMax - vMin) : Delta / (vMax + vMin));

                if (vMax == R)
                {
                    // Adding 6 when G < B keeps the hue positive, so after the divide by 6 it
                    // stays in the 0 to 1 range instead of going below zero.
                    H = ((G - B) / Delta + ((G < B) ? 6 : 0));
                }

                // These checks are not exclusive. When two channels share the maximum, the later
                // branch wins, so G overrides R and B overrides both.
                if (vMax == G)
                {
                    H = (B - R) / Delta + 2f;
                }

                if (vMax == B)
                {
                    H = (R - G) / Delta + 4f;
                }

                H /= 6f;
            }

            return new Vector3(H, S, L);
        }
    }
}
