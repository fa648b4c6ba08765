using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Terraria
{
    public partial class Main : Game
    {
        public static void CursorColor()
        {
            // Pulses cursorAlpha between 0.6 and 1.0 by 0.015 per call, so one sweep takes about
            // 27 calls. The clamps below reverse the direction at each bound.
            cursorAlpha += (float)cursorColorDirection * 0.015f;
            if (cursorAlpha >= 1f)
            {
                cursorAlpha = 1f;
                cursorColorDirection = -1;
            }
            if ((double)cursorAlpha <= 0.6)
            {
                cursorAlpha = 0.6f;
                cursorColorDirection = 1;
            }
            // Maps alpha 0.6..1.0 to 0.88..1.0, so the byte alpha stays between about 224 and 255.
            float num = cursorAlpha * 0.3f + 0.7f;
            byte r = (byte)((float)mouseColor.R * cursorAlpha);
            byte g = (byte)((float)mouseColor.G * cursorAlpha);
            byte b = (byte)((float)mouseColor.B * cursorAlpha);
            byte a = (byte)(255f * num);
            cursorColor = new Color((int)r, (int)g, (int)b, (int)a);
            // Same mapping plus 0.1, so the scale pulses between 0.98 and 1.1.
            cursorScale = (cursorAlpha * 0.3f + 0.7f) + 0.1f;
        }
        protected void DrawSplash(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
            spriteBatch.Begin();
            splashCounter++;
            Color color = Color.White;
            byte alph = 0;
            if (splashCounter <= 75)
            {
                // Alpha rises by 255/75 per frame while fading in.
                float num = ((float)splashCounter / 75f);
                alph = (byte)(num * 255f);
            }
            else if (splashCounter <= 125)
            {
                alph = 255;
            }
            else if (splashCounter <= 200)
            {
                int num3 = 200 - splashCounter;
                float num4 = ((float)num3 / 75f);
                alph = (byte)(num4 * 255f);
            }
            else
            {
                // After frame 200 the splash ends and the next fade starts from this counter.
                showSplash = false;
                fadeCounter = 75;
            }
            // All four channels are equal, so the image dims evenly toward the black clear colour.
            color = new Color(alph, alph, alph, alph);
            spriteBatch.Draw(loTexture, new Rectangle(0, 0, Main.screenWidth, Main.screenHeight), color);
            spriteBatch.End();
        }
    }
}
