/*
 * Sets up a MonoGame game that generates a world, mirrors its tiles into a map grid and draws the
 * scaled map over the background each frame, with a mouse cursor drawn on top. The static
 * constructor fills the NPC slots and marks solid tiles and dungeon walls before any instance
 * exists. Initialize builds the world and map state and then calls the base Initialize, which runs
 * LoadContent to make the sprite batch, textures and screen-sized render targets. Update refreshes
 * the cursor colour and the weather, and Draw shows the splash until showSplash is cleared, then
 * the background and the map. Static helpers convert colours between RGB and HSL, and randColor
 * picks a random colour that is not too dark.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Terraria
{

    public partial class Main : Game
    {
        // Colours whose channels sum to sectionHeight or less are rerolled as too dark.
        public static int sectionHeight = 150;
        // The alpha of randColor's colours: opaque.
        public static int maxPlayers = 255;
        public static Random rand = new Random();

        // The count of armour bodies.
        public static int numArmorBody = 75;
        // Splash: fades in over 75 frames.
        public static bool showSplash = true;
        public static int splashCounter;
        public static int fadeCounter;
        public static Texture2D logoTexture;
        public static int screenWidth = 800;
        public static int screenHeight = 600;
        public static SpriteBatch spriteBatch;

        // Cursor
        public static float cursorAlpha;
        public static int cursorColorDirection = 1;
        public static Color mouseColor;
        public static Color cursorColor;
        public static float cursorScale;

        // Weather
        public static int cloudLimit;
        public static float windSpeed;
        public static float windSpeedSet;
        public static float windSpeedSpeed;
        public static float windSpeedTemp;
        public static int dayRate = 1;
        // 0 single player, 1 a client, 2 a server.
        public static int netMode = 0;
        public static bool gameMenu = true;
        public static bool dayTime = true;
        public static bool raining;
        public static float cloudAlpha;
        public static float cloudBGAlpha;
        public static float cloudBGActive;
        public static int numClouds;
        public static int numCloudsTemp;
        public static int weatherCounter;

        // Background
        public static bool drawToScreen = false;
        public static bool ignoreErrors;
        public RenderTarget2D backgroundTarget;
        public RenderTarget2D backWaterTarget;

        // The world
        public static int maxTilesX = 4200;
        public static int maxTilesY = 1200;
        /// <summary>
        /// Static field initialisers run in textual order, so maxTilesX and maxTilesY must stay
        /// above this line; the grid holds 4200 x 1200 = 5,040,000 references.
        /// </summary>
        public static Tile[,] tile = new Tile[maxTilesX, maxTilesY];
        public static int maxTileSets = 243;
        public static int maxWallTypes = 88;
        public static bool[] tileSolid = new bool[maxTileSets];
        public static bool[] wallDungeon = new bool[maxWallTypes];
        // The top row of the ground; above it is sky.
        public static double worldSurface = 300.0;
        public static int dungeonX;
        public static int dungeonY;
        // The last slot is a spare that NPC.NewNPC hands out only when every other slot is taken.
        public static int maxNPCs = 200;
        /// <summary>
        /// The array has 201 slots, and the static constructor fills all of them, so no slot is
        /// null.
        /// </summary>
        public static NPC[] npc = new NPC[maxNPCs + 1];
        public static int maxChests = 1000;
        public static Chest[] chest = new Chest[maxChests];

        // Map: one render target covers textureMax x textureMax tiles.
        public static bool mapEnabled = true;
        public static int textureMax = 2048;
        /// <summary>
        /// With the default sizes this is (4200 / 2048 + 1) x (1200 / 2048 + 1) = 3 x 1 textures,
        /// enough to cover every tile column and row.
        /// </summary>
        public static RenderTarget2D[,] mapTarget = new RenderTarget2D[maxTilesX / textureMax + 1, maxTilesY / textureMax + 1];
        public static bool clearMap;
        public static bool mapUnfinished;
        public static bool mapReady;
        public static int mapMinX;
        public static int mapMaxX;
        public static int mapMinY;
        public static int mapMaxY;
        public static int maxMapUpdates = 250000;
        public static bool loadMap;
        public static int loadMapLastX;
        public static bool loadMapLock;
        public static Texture2D magicPixel;
        /// <summary>
        /// Entries are made in Initialize from the matching tile, so the map must keep the same
        /// bounds as tile.
        /// </summary>
        public static MapTile[,] map = new MapTile[maxTilesX, maxTilesY];

        // Textures, loaded by Main.WeatherAndLoaders.cs on first use.
        public static int maxBackgrounds = 100;
        public static Texture2D[] backgroundTexture = new Texture2D[maxBackgrounds];
        public static bool[] backgroundLoaded = new bool[maxBackgrounds];
        public static int[] backgroundWidth = new int[maxBackgrounds];
        public static int[] backgroundHeight = new int[maxBackgrounds];
        public static int maxNPCTypes = 300;
        public static Texture2D[] npcTexture = new Texture2D[maxNPCTypes];
        public static bool[] NPCLoaded = new bool[maxNPCTypes];
        public static int maxProjectileTypes = 400;
        public static Texture2D[] projectileTexture = new Texture2D[maxProjectileTypes];
        public static bool[] projectileLoaded = new bool[maxProjectileTypes];
        public static int maxGoreTypes = 500;
        public static Texture2D[] goreTexture = new Texture2D[maxGoreTypes];
        public static bool[] goreLoaded = new bool[maxGoreTypes];
        public static Texture2D[] wallTexture = new Texture2D[maxWallTypes];
        public static bool[] wallLoaded = new bool[maxWallTypes];
        public static Texture2D[] tileTexture = new Texture2D[maxTileSets];
        public static bool[] tileSetsLoaded = new bool[maxTileSets];
        public static int maxItemTypes = 1300;
        public static Texture2D[] itemFlameTexture = new Texture2D[maxItemTypes];
        public static bool[] itemFlameLoaded = new bool[maxItemTypes];
        public static int maxWings = 30;
        public static Texture2D[] wingsTexture = new Texture2D[maxWings];
        public static bool[] wingsLoaded = new bool[maxWings];
        public static int maxHair = 50;
        public static Texture2D[] playerHairTexture = new Texture2D[maxHair];
        public static Texture2D[] playerHairAltTexture = new Texture2D[maxHair];
        public static bool[] hairLoaded = new bool[maxHair];
        public static int numArmorHead = 110;
        public static Texture2D[] armorHeadTexture = new Texture2D[numArmorHead];
        public static bool[] armorHeadLoaded = new bool[numArmorHead];
        public static Texture2D[] armorBodyTexture = new Texture2D[numArmorBody];
        public static Texture2D[] femaleBodyTexture = new Texture2D[numArmorBody];
        public static Texture2D[] armorArmTexture = new Texture2D[numArmorBody];
        public static bool[] armorBodyLoaded = new bool[numArmorBody];
        public static int numArmorLegs = 65;
        public static Texture2D[] armorLegTexture = new Texture2D[numArmorLegs];
        public static bool[] armorLegsLoaded = new bool[numArmorLegs];

        static Main()
        {
            // Loops to npc.Length rather than maxNPCs so the spare last slot also gets an object.
            for (int i = 0; i < npc.Length; i++)
            {
                npc[i] = new NPC();
            }
            // The ground, the dungeon brick, temple brick, spikes, the closed door and the dart trap.
            foreach (int type in new int[] { WorldGen.groundType, WorldGen.dungeonBrickType, 226, 232, 10, 137 })
            {
                tileSolid[type] = true;
            }
            // Indexes 7 to 9 must stay below maxWallTypes (88).
            wallDungeon[7] = true;
            wallDungeon[8] = true;
            wallDungeon[9] = true;
        }

        public Main()
        {
            // The device manager has to be created in the constructor so the preferred back buffer
            // size applies when the device is made.
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            Content.RootDirectory = "Content";
            // Every key press raises KeyDown, so a tap shorter than a frame still quits.
            Window.KeyDown += (sender, e) =>
            {
                if (e.Key == Keys.Escape)
                {
                    QuitGame();
                }
            };
        }

        protected override void Initialize()
        {
            // The world must exist before the loop below, because each MapTile is built from
            // tile[x, y].
            WorldGen.generateWorld();
            for (int x = 0; x < maxTilesX; x++)
            {
                for (int y = 0; y < maxTilesY; y++)
                {
                    map[x, y] = new MapTile(tile[x, y]);
                }
            }
            // The dirty bounds cover the whole world, so the first map pass treats every tile as
            // changed.
            mapMinX = 0;
            mapMinY = 0;
            mapMaxX = maxTilesX;
            mapMaxY = maxTilesY;
            clearMap = true;
            loadMap = true;
            mouseColor = randColor();
            // The world is on screen, so the weather moves.
            gameMenu = false;
            // The base Initialize calls LoadContent, so spriteBatch, magicPixel and the render
            // targets do not exist until this returns.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            logoTexture = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Logo");
            magicPixel = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "MagicPixel");
            // Both targets are the size of the back buffer, so Draw can place them at the origin
            // without scaling.
            backgroundTarget = new RenderTarget2D(GraphicsDevice, screenWidth, screenHeight);
            backWaterTarget = new RenderTarget2D(GraphicsDevice, screenWidth, screenHeight);
        }

        protected override void Update(GameTime gameTime)
        {
            // The cursor colour is set before the weather step each frame and is read by Draw when
            // the cursor pixel is tinted.
            CursorColor();
            UpdateWeather();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // While the splash shows, nothing below runs, so the background, map and cursor are
            // neither rendered nor drawn.
            if (showSplash)
            {
                DrawSplash(gameTime);
                return;
            }
            RenderBackground();
            DrawToMap();
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // When true, the background and the water are drawn straight into this batch every
            // frame; otherwise the copies in the two render targets are drawn.
            if (drawToScreen)
            {
                DrawBackground();
                drawWaters(true);
            }
            else
            {
                // The water layer is drawn second so it lies over the background.
                spriteBatch.Draw(backgroundTarget, Vector2.Zero, Color.White);
                spriteBatch.Draw(backWaterTarget, Vector2.Zero, Color.White);
            }
            if (mapReady)
            {
                // The whole world fits the screen's width.
                float scale = (float)screenWidth / maxTilesX;
                // Each map texture covers 2048 tiles, so at the default scale of 800 / 4200 (about
                // 0.19) texture i starts about i x 390 pixels to the right, and the three textures
                // together span the 800-pixel width.
                for (int i = 0; i < mapTarget.GetLength(0); i++)
                {
                    for (int j = 0; j < mapTarget.GetLength(1); j++)
                    {
                        spriteBatch.Draw(mapTarget[i, j], new Vector2(i * textureMax * scale, j * textureMax * scale), null, Color.White, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
                    }
                }
            }
            MouseState mouse = Mouse.GetState();
            // The one-pixel texture is scaled to an 8 x cursorScale square whose top-left corner
            // sits at the mouse position, drawn last so it is on top.
            spriteBatch.Draw(magicPixel, new Vector2(mouse.X, mouse.Y), null, cursorColor, 0f, Vector2.Zero, 8f * cursorScale, SpriteEffects.None, 0f);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// The first background stretched over the screen.
        /// </summary>
        protected void DrawBackground()
        {
            // Loads texture 0 on demand before it is drawn, since the texture array starts empty.
            LoadBackground(0);
            spriteBatch.Draw(backgroundTexture[0], new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
        }

        /// <summary>
        /// Draws each tile's liquid as a block filled to its level, at the map view's scale; bg
        /// draws the layer behind the tiles, at half strength.
        /// </summary>
        protected void drawWaters(bool bg)
        {
            // Uses the same tiles-to-pixels scale as the map in Draw; the width is at least one
            // pixel, so at the default scale of about 0.19 every liquid block is 1 pixel wide
            // while tiles are only 0.19 pixels apart.
            float scale = (float)screenWidth / maxTilesX;
            float size = Math.Max(1f, scale);
            for (int i = 0; i < maxTilesX; i++)
            {
                for (int j = 0; j < maxTilesY; j++)
                {
                    Tile t = tile[i, j];
                    if (t.liquid > 0)
                    {
                        Color color = t.lava() ? MapTile.lavaColor : MapTile.waterColor;
                        if (bg)
                        {
                            color *= 0.5f;
                        }
                        // Liquid runs from 0 to 255, so a full tile would be one scale high; the
                        // one-pixel minimum wins whenever scale is below 1, as it is by default.
                        float height = Math.Max(1f, scale * t.liquid / 255f);
                        // Subtracting the height from the tile's bottom edge makes the block rise
                        // from the bottom of the tile, the way liquid settles.
                        Vector2 position = new Vector2(i * scale, (j + 1) * scale - height);
                        spriteBatch.Draw(magicPixel, position, null, color, 0f, Vector2.Zero, new Vector2(size, height), SpriteEffects.None, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Makes map texture (i, j) when it is missing or its contents were lost, and returns
        /// whether it can be drawn to.
        /// </summary>
        protected bool checkMap(int i, int j)
        {
            // A null entry means the texture was never made; IsContentLost means the device
            // dropped it, and either case makes a fresh one in its place.
            if (mapTarget[i, j] == null || mapTarget[i, j].IsContentLost)
            {
                // DrawToMap draws only changed tiles, so a texture keeps what earlier frames drew.
                mapTarget[i, j] = new RenderTarget2D(GraphicsDevice, textureMax, textureMax, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents);
            }
            // After the branch above the entry is never null, so this is false only when even the
            // current texture reports lost contents.
            return !mapTarget[i, j].IsContentLost;
        }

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
            // Starting all three at zero makes the sum 0, which is at most sectionHeight, so the
            // loop always draws at least once.
            var red = 0;
            var green = 0;
            var blue = 0;
            //三色之和不超过 sectionHeight 时重新取值，以排除过暗的颜色
            while (red + blue + green <= sectionHeight)
            {
                red = rand.Next(256);
                green = rand.Next(256);
                blue = rand.Next(256);
            }
            return new Color(red, green, blue, maxPlayers);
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

            // With no saturation the colour is a grey; for example, luminosity 0.5 gives 128 in
            // each channel.
            if (Saturation == 0)
            {
                R = (byte)Math.Round(Luminosity * 255d);
                G = (byte)Math.Round(Luminosity * 255d);
                B = (byte)Math.Round(Luminosity * 255d);
            }
            else
            {
                double t2;

                // t2 is the upper and t1 the lower bound of the channel values; for H = 0, S = 1,
                // L = 0.5 the else branch gives t2 = 1 and t1 = 0.
                if (Luminosity < 0.5)
                {
                    t2 = Luminosity * (1d + Saturation);
                }
                else
                {
                    t2 = Luminosity + Saturation - Luminosity * Saturation;
                }

                double t1 = 2d * Luminosity - t2;

                // The red and blue samples sit a third of a turn either side of the hue; hue2rgb
                // wraps tB = -1/3 to 2/3, which returns t1 = 0, while tR = 1/3 returns t2 = 1, so
                // the example gives (255, 0, 0).
                double tR = Hue + (1d / 3d);
                double tG = Hue;
                double tB = Hue - (1d / 3d);

                tR = hue2rgb(tR, t1, t2);
                tG = hue2rgb(tG, t1, t2);
                tB = hue2rgb(tB, t1, t2);

                // Nothing here clamps the results, so the method relies on Hue, Saturation and
                // Luminosity all lying between 0 and 1.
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
            // Wraps only once, so c comes back into 0 to 1 only if it started between -1 and 2,
            // which holds for hues in 0 to 1 shifted by a third.
            if (c < 0) c++;
            if (c > 1) c--;

            // The channel rises from t1 to t2 over the first sixth of the turn, stays at t2 up to
            // one half, falls back over the next sixth to two thirds, and is t1 for the rest.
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
            float R = newColor.R;
            float G = newColor.G;
            float B = newColor.B;

            // The byte channels are scaled to 0 to 1 so the result matches what hslToRgb takes.
            R /= 255f;
            G /= 255f;
            B /= 255f;

            float vMax = Math.Max(R, G);
            vMax = Math.Max(vMax, B);
            float vMin = Math.Min(R, G);
            vMin = Math.Min(vMin, B);

            float H = 0;
            float S;
            // Lightness is the midpoint of the largest and smallest channel; for pure red (255, 0,
            // 0) that is 0.5.
            float L = (vMax + vMin) / 2f;

            if (vMax == vMin)
            {
                S = H = 0;
            }
            else
            {
                float Delta = vMax - vMin;

                // Equal channels are handled above, so Delta is positive and neither divisor here
                // is zero.
                S = ((L > 0.5) ? Delta / (2f - vMax - vMin) : Delta / (vMax + vMin));

                // When two channels tie for the maximum, the later branch overwrites H, but the
                // tied branches give the same value; for yellow (255, 255, 0) both the red and
                // green branches give 1.
                if (vMax == R)
                {
                    H = ((G - B) / Delta + ((G < B) ? 6 : 0));
                }

                if (vMax == G)
                {
                    H = (B - R) / Delta + 2f;
                }

                if (vMax == B)
                {
                    H = (R - G) / Delta + 4f;
                }

                // The sector value from 0 to 6 becomes a hue from 0 to 1; pure red gives H = 0, S
                // = 1, L = 0.5, which hslToRgb turns back into (255, 0, 0).
                H /= 6f;
            }

            return new Vector3(H, S, L);
        }
    }
}
