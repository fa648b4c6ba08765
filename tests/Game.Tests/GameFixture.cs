/*
 * Gives every test in the "game" collection one shared TestMain, whose public wrappers call Main's
 * protected drawing and loading methods. The fixture seeds WorldGen.genRand before building the
 * game, so world generation gives the same world each run, and then it runs one frame. The
 * assembly attribute runs tests one at a time because they all share this static game state. pixel
 * reads back one colour from a render target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Terraria;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // The real game, reaching its protected members and nothing else.
    public class TestMain : Main
    {
        public void splash(GameTime gameTime) { DrawSplash(gameTime); }
        public Color color() { return randColor(); }
        public void background() { RenderBackground(); }
        public void drawMap() { DrawToMap(); }
        public void loadBackground(int i) { LoadBackground(i); }
        public void loadNpc(int i) { LoadNPC(i); }
        public void loadProjectile(int i) { LoadProjectile(i); }
        public void loadGore(int i) { LoadGore(i); }
        public void loadWall(int i) { LoadWall(i); }
        public void loadTiles(int i) { LoadTiles(i); }
        public void loadItemFlames(int i) { LoadItemFlames(i); }
        public void loadWings(int i) { LoadWings(i); }
        public void loadHair(int i) { LoadHair(i); }
        public void loadArmorHead(int i) { LoadArmorHead(i); }
        public void loadArmorBody(int i) { LoadArmorBody(i); }
        public void loadArmorLegs(int i) { LoadArmorLegs(i); }
    }

    // One game for every test: it generates the world (from a fixed seed) and opens the window.
    public class GameFixture : IDisposable
    {
        public TestMain game;

        public GameFixture()
        {
            // Seeded before the game is built and first run, so the seed is in place when the
            // world is made.
            WorldGen.genRand = new Random(1);
            game = new TestMain();
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        public static Color pixel(RenderTarget2D target, int x, int y)
        {
            Color[] data = new Color[1];
            // A 1 x 1 rectangle at (x, y) copies exactly one element, into data[0].
            target.GetData(0, new Rectangle(x, y, 1, 1), data, 0, 1);
            return data[0];
        }
    }

    /// <summary>
    /// Links the name used by [Collection("game")] to GameFixture, so xUnit builds the fixture once
    /// for every class in that collection.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
