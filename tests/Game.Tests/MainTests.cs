/*
 * Drives the shared game through single frames and the protected wrappers. It checks the splash
 * fade, the cursor pulse, the weather, colour conversion, map drawing, the background targets and
 * the texture loaders. Tests set Main's static fields directly before each call and put back some
 * of the fields they change, because the game is shared. Rendering checks bind a render target,
 * then unbind it before reading pixels with GameFixture.pixel. One test also starts the built
 * Game.dll as its own process and sends it Escape through xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Terraria;
using Xunit;

namespace GameTests
{
    [Collection("game")]
    public class MainTests
    {
        private readonly TestMain game;

        public MainTests(GameFixture fixture)
        {
            game = fixture.game;
        }

        /// <summary>
        /// Reads all of standard output before waiting for exit, so a full output pipe cannot block
        /// the child. It returns the captured text.
        /// </summary>
        private static string run(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true });
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        [Fact]
        public void startShowsTheSplashThenTheMapAndEscapeQuits()
        {
            // With showSplash on, one frame is expected to move splashCounter from 0 to 1. With it
            // off, the next frame is expected to leave the map ready.
            Main.showSplash = true;
            Main.splashCounter = 0;
            game.RunOneFrame();
            Assert.Equal(1, Main.splashCounter);
            Main.showSplash = false;
            game.RunOneFrame();
            Assert.True(Main.mapReady);

            // The program itself: its window opens, and a tap of Escape ends it through QuitGame,
            // also after the splash, when a frame takes longer than the tap.
            string dll = Path.Combine(AppContext.BaseDirectory, "Game.dll");
            // The quotes keep a base directory that contains spaces as a single argument.
            using var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"") { WorkingDirectory = AppContext.BaseDirectory });
            // search --sync waits until a window of that process exists. The first output line is
            // taken as its id.
            string window = run("xdotool", "search --sync --pid " + process.Id).Trim().Split('\n')[0];
            Assert.NotEqual("", window);
            // The process must still be running after 10 seconds, which shows it did not exit on
            // its own before Escape.
            Assert.False(process.WaitForExit(10000));
            run("xdotool", "windowfocus --sync " + window + " key Escape");
            // A process still running after 30 seconds is killed, so it does not outlive the run,
            // and then the assertion fails on exited.
            bool exited = process.WaitForExit(30000);
            if (!exited)
            {
                process.Kill();
            }
            Assert.True(exited);
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void splashFadesInHoldsAndFadesOut()
        {
            // Drawing goes to an off-screen target the size of the screen, so a drawn pixel can be
            // read back.
            var target = new RenderTarget2D(game.GraphicsDevice, Main.screenWidth, Main.screenHeight);
            game.GraphicsDevice.SetRenderTarget(target);
            Main.showSplash = true;
            Main.splashCounter = 0;
            Main.fadeCounter = 0;
            // The fade takes 75 frames, whatever the count of armour bodies.
            Main.numArmorBody = 100;
            // Indexed by frame number, so slots 25, 50 and so on up to 200 hold the samples.
            var seen = new int[202];
            for (int frame = 1; frame <= 201; frame++)
            {
                game.splash(new GameTime());
                // Every 25th frame the target is unbound before it is read and bound again
                // afterwards.
                if (frame % 25 == 0)
                {
                    game.GraphicsDevice.SetRenderTarget(null);
                    seen[frame] = GameFixture.pixel(target, 400, 300).R;
                    game.GraphicsDevice.SetRenderTarget(target);
                }
                // showSplash stays true through frame 200 and turns false on frame 201.
                Assert.Equal(frame <= 200, Main.showSplash);
            }
            game.GraphicsDevice.SetRenderTarget(null);
            target.Dispose();
            // Puts back 75 after the 100 set above.
            Main.numArmorBody = 75;
            // Red rises 85, 170, 255 at frames 25, 50, 75 (255 × frame / 75). It holds 255 through
            // frame 125, then falls to 170, 85, 0 at frames 150, 175, 200 (255 × (200 − frame) /
            // 75).
            var expected = new[] { 85, 170, 255, 255, 255, 170, 85, 0 };
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], seen[(i + 1) * 25]);
            }
            // The fade counter is expected to stop at 75 rather than keep counting.
            Assert.Equal(75, Main.fadeCounter);
        }

        [Fact]
        public void cursorPulsesBetweenItsBounds()
        {
            // From 0.99 going up, one call is expected to clamp alpha at 1 and turn the direction
            // to −1. Colour channels are mouseColor scaled by alpha, and the scale is 1.1 at alpha
            // 1.
            Main.mouseColor = new Color(200, 100, 50);
            Main.cursorAlpha = 0.99f;
            Main.cursorColorDirection = 1;
            Main.CursorColor();
            Assert.Equal(1f, Main.cursorAlpha);
            Assert.Equal(-1, Main.cursorColorDirection);
            Assert.Equal(new Color(200, 100, 50, 255), Main.cursorColor);
            Assert.Equal(1.1f, Main.cursorScale, 3);
            // Alpha falls 0.015 per call: 26 calls reach 0.61, and the 27th would reach 0.595, so
            // it is expected to stop at 0.6 and turn up.
            for (int i = 0; i < 27; i++)
            {
                Main.CursorColor();
            }
            // At 0.6 the channels are 200, 100, 50 scaled to 120, 60, 30, the alpha channel is 224
            // and the scale is 0.98.
            Assert.Equal(0.6f, Main.cursorAlpha);
            Assert.Equal(1, Main.cursorColorDirection);
            Assert.Equal(new Color(120, 60, 30, 224), Main.cursorColor);
            Assert.Equal(0.98f, Main.cursorScale, 3);
            // One step up from 0.6 gives 0.615.
            Main.CursorColor();
            Assert.Equal(0.615f, Main.cursorAlpha, 4);
        }

        [Fact]
        public void weatherEasesTheWindAndPublishesWhenTheCounterRunsOut()
        {
            // With netMode 1 there are three calls. The counter sits at 1, so a countdown would
            // have run out.
            Main.netMode = 1;
            Main.windSpeed = 0f;
            Main.windSpeedSet = 0.0025f;
            Main.windSpeedTemp = 0.5f;
            Main.weatherCounter = 1;
            for (int i = 0; i < 3; i++)
            {
                game.UpdateWeather();
            }
            // A client only eases toward the wind it was given, without overshooting.
            Assert.Equal(0.0025f, Main.windSpeed);
            // On a client the counter and windSpeedTemp stay as they were, so no new weather is
            // picked.
            Assert.Equal(1, Main.weatherCounter);
            Assert.Equal(0.5f, Main.windSpeedTemp);

            NetMessage.sent.Clear();
            Main.netMode = 0;
            Main.gameMenu = false;
            // The first call counts 2 down to 1 and picks a windSpeedTemp within ±0.3. The second
            // call copies the temp values into windSpeedSet and numClouds and restarts the counter
            // somewhere in 3600 to 17999.
            Main.weatherCounter = 2;
            game.UpdateWeather();
            Assert.Equal(1, Main.weatherCounter);
            Assert.InRange(Main.windSpeedTemp, -0.3f, 0.3f);
            game.UpdateWeather();
            Assert.Equal(Main.numCloudsTemp, Main.numClouds);
            Assert.Equal(Main.windSpeedTemp, Main.windSpeedSet);
            Assert.InRange(Main.weatherCounter, 3600, 17999);
            Assert.InRange(Main.numClouds, 0, Main.cloudLimit);
            // Single-player sends no message.
            Assert.Empty(NetMessage.sent);

            // A server sends the new weather as message 7.
            Main.netMode = 2;
            Main.weatherCounter = 1;
            game.UpdateWeather();
            // Reset before asserting, so a failed assertion does not leave server mode for later
            // tests.
            Main.netMode = 0;
            Assert.Equal(new[] { 7 }, NetMessage.sent);
        }

        [Fact]
        public void coloursConvertBothWays()
        {
            // Hue, saturation and lightness run from 0 to 1. Zero saturation gives grey 128
            // whatever the hue.
            Assert.Equal(new Color(255, 0, 0), Main.hslToRgb(0f, 1f, 0.5f));
            Assert.Equal(new Color(128, 128, 128), Main.hslToRgb(0.3f, 0f, 0.5f));
            Assert.Equal(new Color(0, 255, 0), Main.hslToRgb(1f / 3f, 1f, 0.5f));
            Assert.Equal(new Vector3(0f, 1f, 0.5f), Main.rgbToHsl(new Color(255, 0, 0)));
            // Multiplying by 0.5 scales every channel, alpha included, to about 127. Lightness
            // then comes out near 0.498, so the comparison allows a distance of 0.01.
            Assert.Equal(new Vector3(0f, 0f, 0.5f), Main.rgbToHsl(new Color(255, 255, 255) * 0.5f), new Vector3Comparer());
            Vector3 yellow = Main.rgbToHsl(new Color(255, 255, 0));
            Assert.Equal(new Vector3(1f / 6f, 1f, 0.5f), yellow, new Vector3Comparer());
            // Converting the result back must give the exact starting colour.
            Assert.Equal(new Color(255, 255, 0), Main.hslToRgb(yellow.X, yellow.Y, yellow.Z));
            Vector3 magenta = Main.rgbToHsl(new Color(255, 0, 255));
            Assert.Equal(5f / 6f, magenta.X, 4);
            Assert.Equal(new Color(255, 0, 255), Main.hslToRgb(magenta.X, magenta.Y, magenta.Z));

            // A fixed seed makes the 2000 colours repeatable. Each colour must be opaque, and its
            // R + G + B must exceed Main.sectionHeight.
            Main.rand = new Random(3);
            for (int i = 0; i < 2000; i++)
            {
                Color color = game.color();
                Assert.True(color.R + color.G + color.B > Main.sectionHeight);
                Assert.Equal(255, color.A);
            }
        }

        [Fact]
        public void changedCellsLandInTheMapTexturesMergedAndLimited()
        {
            var brick = new Tile();
            brick.active(true);
            brick.type = 226;
            var water = new Tile();
            water.liquid = 255;
            Color brickColor = MapTile.tileColor[226];
            // A local function, so each call reads whatever Main.mapTarget[0, 0] holds at that
            // moment.
            RenderTarget2D target() { return Main.mapTarget[0, 0]; }
            // Only a corner of the sky is looked at.
            Main.mapMinX = 0;
            Main.mapMaxX = 40;
            Main.mapMinY = 0;
            Main.mapMaxY = 40;
            // Clearing every flag in the 40 x 40 window leaves only the cells set below marked as
            // changed.
            for (int x = 0; x < 40; x++)
            {
                for (int y = 0; y < 40; y++)
                {
                    Main.map[x, y].changed(false);
                }
            }
            // The constructor marks the new cell as changed, which is what makes the draw pick it
            // up.
            Main.map[5, 5] = new MapTile(brick);
            game.drawMap();
            Assert.Equal(brickColor, GameFixture.pixel(target(), 5, 5));
            // clearMap wipes the target back to transparent.
            Main.clearMap = true;
            game.drawMap();
            Assert.Equal(Color.Transparent, GameFixture.pixel(target(), 5, 5));

            // A run of five equal cells is one update, so the water cell waits for the next frame.
            for (int y = 10; y < 15; y++)
            {
                Main.map[5, y] = new MapTile(brick);
            }
            Main.map[20, 20] = new MapTile(water);
            Main.maxMapUpdates = 2;
            // After an unfinished pass both flags are expected to stay set. After the finishing
            // pass both are expected to be cleared.
            Main.loadMap = true;
            Main.loadMapLock = true;
            game.drawMap();
            Assert.True(Main.mapUnfinished);
            Assert.True(Main.loadMap);
            for (int y = 10; y < 15; y++)
            {
                Assert.Equal(brickColor, GameFixture.pixel(target(), 5, y));
            }
            // The water cell is still undrawn after the first pass.
            Assert.Equal(Color.Transparent, GameFixture.pixel(target(), 20, 20));
            game.drawMap();
            // Set back before the assertions, so later draws are not held to two updates.
            Main.maxMapUpdates = 250000;
            Assert.False(Main.mapUnfinished);
            Assert.False(Main.loadMap);
            Assert.False(Main.loadMapLock);
            Assert.Equal(MapTile.waterColor, GameFixture.pixel(target(), 20, 20));

            // Queued cells are drawn even outside the rows and columns looked at.
            Main.map[100, 100] = new MapTile(brick);
            Map.updateTileX[0] = 100;
            Map.updateTileY[0] = 100;
            Map.numUpdateTile = 1;
            game.drawMap();
            // Drawing empties the queue.
            Assert.Equal(0, Map.numUpdateTile);
            Assert.Equal(brickColor, GameFixture.pixel(target(), 100, 100));

            // With the map disabled, the draw leaves the cell's changed mark set and draws
            // nothing. mapEnabled is restored before the assertions.
            Main.mapEnabled = false;
            Main.map[6, 6] = new MapTile(brick);
            game.drawMap();
            Main.mapEnabled = true;
            Assert.True(Main.map[6, 6].changed());
            Assert.Equal(Color.Transparent, GameFixture.pixel(target(), 6, 6));
        }

        [Fact]
        public void backgroundAndWaterLandInTheirTargets()
        {
            // Tile (2100, 20) is at pixel (400, 3) of the map view's scale.
            Color waterAt()
            {
                // Any pixel within two of (400, 3) counts as a hit.
                for (int x = 398; x <= 402; x++)
                {
                    for (int y = 1; y <= 5; y++)
                    {
                        if (GameFixture.pixel(game.backWaterTarget, x, y) == MapTile.waterColor * 0.5f)
                        {
                            return MapTile.waterColor * 0.5f;
                        }
                    }
                }
                return Color.Transparent;
            }
            // With drawToScreen off, the render is expected to paint the background target white
            // at (10, 500) and to put half-strength water near (400, 3) but not at (10, 500).
            Main.drawToScreen = false;
            Main.tile[2100, 20].liquid = 255;
            game.background();
            Assert.Equal(Color.White, GameFixture.pixel(game.backgroundTarget, 10, 500));
            Assert.Equal(MapTile.waterColor * 0.5f, waterAt());
            Assert.Equal(Color.Transparent, GameFixture.pixel(game.backWaterTarget, 10, 500));

            // After the water is removed, a render with drawToScreen on leaves the old water in
            // backWaterTarget. Only the next render with it off clears it.
            Main.tile[2100, 20].liquid = 0;
            Main.drawToScreen = true;
            game.background();
            Main.drawToScreen = false;
            Assert.Equal(MapTile.waterColor * 0.5f, waterAt());
            game.background();
            Assert.Equal(Color.Transparent, waterAt());
        }

        [Fact]
        public void loadersLoadTheirFilesOnce()
        {
            // Index −1 must not throw, since any exception would fail the test.
            game.loadBackground(-1);
            game.loadBackground(0);
            game.loadNpc(0);
            game.loadProjectile(0);
            game.loadGore(0);
            game.loadWall(0);
            game.loadTiles(0);
            game.loadItemFlames(0);
            game.loadWings(0);
            game.loadHair(0);
            game.loadArmorHead(0);
            game.loadArmorBody(0);
            game.loadArmorLegs(0);
            // Background 0 is expected to be 4 x 4.
            Assert.Equal(4, Main.backgroundWidth[0]);
            Assert.Equal(4, Main.backgroundHeight[0]);
            // The hair-alt, female body and arm arrays are checked too, so loadHair and
            // loadArmorBody are expected to fill more than one array each.
            Texture2D[][] loaded = { Main.backgroundTexture, Main.npcTexture, Main.projectileTexture, Main.goreTexture, Main.wallTexture, Main.tileTexture, Main.itemFlameTexture, Main.wingsTexture, Main.playerHairTexture, Main.playerHairAltTexture, Main.armorHeadTexture, Main.armorBodyTexture, Main.femaleBodyTexture, Main.armorArmTexture, Main.armorLegTexture };
            foreach (Texture2D[] textures in loaded)
            {
                Assert.NotNull(textures[0]);
            }
            bool[][] flags = { Main.backgroundLoaded, Main.NPCLoaded, Main.projectileLoaded, Main.goreLoaded, Main.wallLoaded, Main.tileSetsLoaded, Main.itemFlameLoaded, Main.wingsLoaded, Main.hairLoaded, Main.armorHeadLoaded, Main.armorBodyLoaded, Main.armorLegsLoaded };
            foreach (bool[] flag in flags)
            {
                Assert.True(flag[0]);
            }
            // A loaded texture is not loaded again, but an NPC's is when it went missing.
            Main.wallTexture[0] = null;
            Main.npcTexture[0] = null;
            game.loadWall(0);
            game.loadNpc(0);
            Assert.Null(Main.wallTexture[0]);
            Assert.NotNull(Main.npcTexture[0]);
            // A missing flame is passed over, and hair 1 would need the missing file Player_Hair_2.
            game.loadItemFlames(7);
            Assert.True(Main.itemFlameLoaded[7]);
            Assert.Null(Main.itemFlameTexture[7]);
            // Any exception type passes.
            Assert.ThrowsAny<Exception>(() => game.loadHair(1));
        }

        private class Vector3Comparer : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            /// <summary>
            /// Two vectors count as equal within a distance of 0.01. GetHashCode returns 0, so
            /// every pair reaches Equals.
            /// </summary>
            public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }
            public int GetHashCode(Vector3 v) { return 0; }
        }
    }
}
