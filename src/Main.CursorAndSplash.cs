/*
 * Animates the cursor tint and draws the timed splash logo; CursorColor pulses a shared
 * cursorAlpha to derive cursorColor and cursorScale, while DrawSplash advances splashCounter each
 * call until it clears showSplash.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Terraria
{
    public partial class Main : Game
    {
        public static void CursorColor()
        {
            // Each call moves cursorAlpha 0.015 and bounces it between 0.6 and 1, so one full
            // pulse takes about 54 calls.
            cursorAlpha += cursorColorDirection * 0.015f;
            if (cursorAlpha >= 1f)
            {
                cursorAlpha = 1f;
                cursorColorDirection = -1;
            }
            if (cursorAlpha <= 0.6)
            {
                cursorAlpha = 0.6f;
                cursorColorDirection = 1;
            }
            // At cursorAlpha 0.6 this gives 0.88, so the alpha byte is 224 and cursorScale is
            // 0.98.
            float alphaScale = cursorAlpha * 0.3f + 0.7f;
            byte r = (byte)(mouseColor.R * cursorAlpha);
            byte g = (byte)(mouseColor.G * cursorAlpha);
            byte b = (byte)(mouseColor.B * cursorAlpha);
            byte a = (byte)(255f * alphaScale);
            cursorColor = new Color(r, g, b, a);
            cursorScale = cursorAlpha * 0.3f + 0.7f + 0.1f;
        }
        protected void DrawSplash(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
            spriteBatch.Begin();
            splashCounter++;
            byte alph = 0;
            // Frames 1–75 fade in, 76–125 hold full, and 126–200 fade out; for example, frame 150
            // gives 50/75*255 = 170.
            if (splashCounter <= 75)
            {
                alph = (byte)(splashCounter / 75f * 255f);
            }
            else if (splashCounter <= 125)
            {
                alph = 255;
            }
            else if (splashCounter <= 200)
            {
                alph = (byte)((200 - splashCounter) / 75f * 255f);
            }
            else
            {
                showSplash = false;
                fadeCounter = 75;
            }
            // Equal channels scale the logo toward the black clear colour.
            Color color = new Color(alph, alph, alph, alph);
            spriteBatch.Draw(logoTexture, new Rectangle(0, 0, Main.screenWidth, Main.screenHeight), color);
            spriteBatch.End();
        }
    }
}
