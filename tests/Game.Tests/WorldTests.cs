/*
 * Checks the world left by the fixture's seeded generation, then calls WorldGen's building rules
 * directly on small squares of the world that each test resets first. count tallies the matching
 * cells in a half-open rectangle, clear replaces a square with new Tile objects, and put makes one
 * cell active with a given type. Tests that change the temple bounds, chests or NPC slots put them
 * back afterwards, because every class in the collection shares the same game.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Terraria;
using Xunit;

namespace GameTests
{
    // The fixture's game generated the world at start; the rule tests work in the empty sky.
    [Collection("game")]
    public class WorldTests
    {
        /// <summary>
        /// Takes the fixture only so xUnit builds the game and its world before these tests run.
        /// The instance is not kept.
        /// </summary>
        public WorldTests(GameFixture fixture)
        {
        }

        /// <summary>
        /// Half-open bounds: count(0, 2, 0, 3, ...) looks at x 0 to 1 and y 0 to 2, which is 6
        /// cells.
        /// </summary>
        private static int count(int left, int right, int top, int bottom, Func<Tile, bool> match)
        {
            int found = 0;
            for (int x = left; x < right; x++)
            {
                for (int y = top; y < bottom; y++)
                {
                    if (match(Main.tile[x, y]))
                    {
                        found++;
                    }
                }
            }
            return found;
        }

        private static void clear(int left, int top, int size)
        {
            for (int x = left; x < left + size; x++)
            {
                for (int y = top; y < top + size; y++)
                {
                    // A new Tile leaves every field at its default: inactive, no wall and no
                    // liquid.
                    Main.tile[x, y] = new Tile();
                }
            }
        }

        /// <summary>
        /// Sets only active and type. Wall, liquid and frames keep their values.
        /// </summary>
        private static void put(int x, int y, int type)
        {
            Main.tile[x, y].active(true);
            Main.tile[x, y].type = (byte)type;
        }

        [Fact]
        public void templeHasRoomsTrapsChestsAndFurniture()
        {
            int left = WorldGen.tLeft, right = WorldGen.tRight, top = WorldGen.tTop, bottom = WorldGen.tBottom;
            Func<int, int> tiles = type => count(left, right, top, bottom, t => t.active() && t.type == type);
            Assert.InRange(WorldGen.tRooms, 10, 15);
            Assert.True(tiles(226) > 5000);
            Assert.True(count(left, right, top, bottom, t => !t.active() && t.wall == 87) > 5000);
            Assert.Equal(3, tiles(10));
            Assert.Equal(6, tiles(237));
            Assert.True(tiles(232) > 0);
            Assert.True(tiles(105) > 0 && tiles(18) > 0 && tiles(14) > 0 && tiles(15) > 0);
            Assert.True(tiles(137) > 0);
            // Types 135 and 137 appear in equal numbers, and all of them are wired, so the wired
            // count is twice tiles(137).
            Assert.Equal(tiles(137), tiles(135));
            Assert.Equal(tiles(137) * 2, count(left, right, top, bottom, t => t.active() && (t.type == 135 || t.type == 137) && t.wire()));
            var chests = Main.chest.Where(c => c != null && c.x >= left && c.x < right && c.y >= top && c.y < bottom).ToList();
            Assert.NotEmpty(chests);
            foreach (Chest chest in chests)
            {
                // Each chest inside the bounds holds item 1293 first. The cell one right and one
                // down from its top-left has type 21.
                Assert.Equal(1293, chest.item[0]);
                Assert.Equal(21, Main.tile[chest.x + 1, chest.y + 1].type);
            }
            Assert.True(Main.tileSolid[232]);

            // Rooms with no floor give no statue spot: the statue loop gives up like the others.
            clear(450, 50, 20);
            for (int x = 450; x < 470; x++)
            {
                for (int y = 50; y < 70; y++)
                {
                    Main.tile[x, y].wall = 87;
                }
            }
            // Keeps the real bounds and room count, so they are restored whether or not
            // templePart2 ends.
            int rooms = WorldGen.tRooms;
            WorldGen.tLeft = 450;
            WorldGen.tRight = 470;
            WorldGen.tTop = 50;
            WorldGen.tBottom = 60;
            WorldGen.tRooms = 4;
            // Runs on a worker with a 30-second wait, so a loop that never ends fails the test
            // instead of hanging it.
            bool ended = System.Threading.Tasks.Task.Run(WorldGen.templePart2).Wait(30000);
            WorldGen.tLeft = left;
            WorldGen.tRight = right;
            WorldGen.tTop = top;
            WorldGen.tBottom = bottom;
            WorldGen.tRooms = rooms;
            Assert.True(ended);
            // Type 232 must still count as solid after the run on the empty rooms.
            Assert.True(Main.tileSolid[232]);
        }

        [Fact]
        public void dungeonEntranceHasItsShellHallGuardianAndDoor()
        {
            int x = Main.dungeonX, y = Main.dungeonY;
            // The entrance row must lie within 40 rows of worldSurface.
            Assert.InRange(y, (int)Main.worldSurface - 40, (int)Main.worldSurface + 40);
            // Single fails unless exactly one active NPC of type 37 exists.
            NPC guardian = Main.npc.Single(n => n.active && n.type == 37);
            // Positions are in pixels. For tile x = 100, y = 200 the expected position is (1608,
            // 3200).
            Assert.Equal(new Vector2(x * 16 + 8, y * 16), guardian.position);
            Assert.False(guardian.homeless);
            Assert.Equal(x, guardian.homeTileX);
            Assert.Equal(y, guardian.homeTileY);
            // The cell above the guardian's tile must be empty.
            Assert.False(Main.tile[x, y - 1].active());
            Assert.True(count(x - 100, x + 100, y - 80, y + 60, t => t.active() && t.type == WorldGen.dungeonBrickType) > 1000);
            Assert.True(count(x - 100, x + 100, y - 80, y + 60, t => Main.wallDungeon[t.wall]) > 500);
            Assert.Equal(3, count(x - 100, x + 100, y - 80, y + 60, t => t.active() && t.type == 10));
        }

        [Fact]
        public void dWallOutRepaintsTheRoomAndItsBorderButNotBeyond()
        {
            clear(100, 50, 40);
            // A 5 x 5 room of wall 1 in a ring of ground, with wall 1 outside the ring too.
            for (int x = 100; x <= 108; x++)
            {
                for (int y = 50; y <= 58; y++)
                {
                    Main.tile[x, y].wall = 1;
                    if (x >= 101 && x <= 107 && y >= 51 && y <= 57 && (x == 101 || x == 107 || y == 51 || y == 57))
                    {
                        put(x, y, WorldGen.groundType);
                    }
                }
            }
            // Shared statics, so they are reset before the fill.
            WorldGen.dWallCount = 0;
            WorldGen.dWallBroke = false;
            WorldGen.dWallOut(104, 54, 7);
            // The count covers only the 5 x 5 interior: 25 cells.
            Assert.Equal(25, WorldGen.dWallCount);
            // 45 = 25 interior cells plus the 20 ring cells that are not corners. The 4 corners
            // keep wall 1.
            Assert.Equal(45, count(101, 108, 51, 58, t => t.wall == 7));
            // Outside the ring the wall is untouched.
            Assert.Equal(1, Main.tile[100, 54].wall);
            Assert.False(WorldGen.dWallBroke);

            // Past 1000 tiles the fill stops, marking its edge with wall 17.
            clear(100, 50, 40);
            for (int x = 100; x < 140; x++)
            {
                for (int y = 50; y < 90; y++)
                {
                    Main.tile[x, y].wall = 1;
                }
            }
            WorldGen.dWallCount = 0;
            WorldGen.dWallOut(120, 70, 8);
            Assert.True(WorldGen.dWallBroke);
            // In the open 1600-cell square exactly 1000 cells take wall 8 before the fill stops.
            Assert.Equal(1000, count(100, 140, 50, 90, t => t.wall == 8));
            Assert.True(count(100, 140, 50, 90, t => t.wall == 17) > 0);
        }

        [Fact]
        public void nearPicturesLookAtTheirAreas()
        {
            clear(150, 50, 40);
            int x = 170, y = 70;
            // Cells at (x+4, y) and (x, y+3) are not enough to make this true. A third cell at
            // (x−4, y−3) makes it true.
            Assert.False(WorldGen.nearPicture(x, y));
            put(x + 4, y, 1);
            put(x, y + 3, 1);
            Assert.False(WorldGen.nearPicture(x, y));
            put(x - 4, y - 3, 1);
            Assert.True(WorldGen.nearPicture(x, y));

            clear(150, 50, 40);
            // Type 240 at (x+15, y+10) alone is not enough. Wall 8 on the cell itself is, and so
            // is type 241 at (x−8, y−5), but type 239 there is not.
            put(x + 15, y + 10, 240);
            Assert.False(WorldGen.nearPicture2(x, y));
            Main.tile[x, y].wall = 8;
            Assert.True(WorldGen.nearPicture2(x, y));
            Main.tile[x, y].wall = 0;
            put(x - 8, y - 5, 241);
            Assert.True(WorldGen.nearPicture2(x, y));
            Main.tile[x - 8, y - 5].type = 239;
            Assert.False(WorldGen.nearPicture2(x, y));
        }

        [Fact]
        public void placeTileNeedsEmptyCellsAndSupport()
        {
            clear(200, 50, 40);
            // A door under a solid tile hangs from it; one above a solid tile stands on it.
            put(210, 59, 1);
            put(210, 63, 1);
            // Rows 60 to 62 of column 210 get frameY 0, 18 and 36 from the top down. The last
            // argument 2 gives frameX 36.
            WorldGen.PlaceTile(210, 60, 10, true, false, -1, 2);
            Assert.Equal(new short[] { 36, 36, 36 }, new[] { 60, 61, 62 }.Select(j => Main.tile[210, j].frameX));
            Assert.Equal(new short[] { 0, 18, 36 }, new[] { 60, 61, 62 }.Select(j => Main.tile[210, j].frameY));
            put(212, 59, 1);
            put(212, 63, 1);
            // Placed at its bottom row between the same supports, it fills rows 60 to 62.
            WorldGen.PlaceTile(212, 62, 10, true, false, -1, 0);
            Assert.Equal(3, count(212, 213, 60, 63, t => t.active() && t.type == 10));
            // Column 214 has nothing solid above or below, so nothing is placed.
            WorldGen.PlaceTile(214, 62, 10, true, false, -1, 0);
            Assert.False(Main.tile[214, 62].active());

            // A table stands on three solid cells, in three empty columns.
            for (int x = 220; x < 230; x++)
            {
                put(x, 70, 1);
            }
            // Placing at (222, 69) fills columns 221 to 223 in rows 68 to 69, six cells. With the
            // last argument 1, the right top cell gets frameX 90.
            WorldGen.PlaceTile(222, 69, 14, true, false, -1, 1);
            Assert.Equal(6, count(221, 224, 68, 70, t => t.active() && t.type == 14));
            Assert.Equal(90, Main.tile[223, 68].frameX);
            Assert.Equal(18, Main.tile[223, 69].frameY);
            // Columns 223 to 225 overlap the table already standing at 223, so nothing is placed
            // at 225.
            WorldGen.PlaceTile(224, 69, 14, true, false, -1, 0);
            Assert.False(Main.tile[225, 69].active());
            // With the cell at 229 removed, columns 227 to 229 no longer have three solid cells
            // under them, so the placement at 228 fails.
            Main.tile[229, 70].active(false);
            WorldGen.PlaceTile(228, 69, 14, true, false, -1, 0);
            Assert.False(Main.tile[228, 69].active());

            // A single tile takes an empty cell, or a taken one when forced.
            WorldGen.PlaceTile(226, 70, 135, true, false, -1, 0);
            // Type 1 from the floor put above is still there.
            Assert.Equal(1, Main.tile[226, 70].type);
            WorldGen.PlaceTile(226, 70, 135, true, true, -1, 0);
            Assert.Equal(135, Main.tile[226, 70].type);
        }

        [Fact]
        public void mayanTrapWiresAPlateToTheNearestBrick()
        {
            // A floor of type 226 on row 80 from 250 to 309.
            clear(250, 50, 60);
            for (int x = 250; x < 310; x++)
            {
                put(x, 80, 226);
            }
            // Nothing within reach: nothing changes.
            Assert.False(WorldGen.mayanTrap(280, 60));
            Assert.False(Main.tile[280, 79].active());
            // With bricks at 300 and 305 on row 79, the plate goes to (280, 79) as type 135, and
            // the nearer brick at 300 turns into type 137. Wire covers row 79 from 280 to 300,
            // which is 21 cells.
            put(300, 79, 226);
            put(305, 79, 226);
            Assert.True(WorldGen.mayanTrap(280, 60));
            Assert.Equal(135, Main.tile[280, 79].type);
            Assert.Equal(137, Main.tile[300, 79].type);
            Assert.Equal(226, Main.tile[305, 79].type);
            Assert.Equal(0, Main.tile[300, 79].frameX);
            Assert.Equal(21, count(280, 301, 79, 80, t => t.wire()));
            // The plate's cell is taken now.
            Assert.False(WorldGen.mayanTrap(280, 60));
        }

        [Fact]
        public void buriedChestsLandOnTheFloorApartFromEachOther()
        {
            clear(320, 50, 60);
            for (int x = 320; x < 380; x++)
            {
                put(x, 100, 1);
            }
            // With a floor on row 100, the chest dropped from (330, 60) is expected to land with
            // its top-left at (330, 98), two rows above the floor.
            Assert.True(WorldGen.AddBuriedChest(330, 60, 5, true, 2));
            Chest chest = Main.chest.Single(c => c != null && c.x == 330 && c.y == 98);
            // The first item is the type passed as the third argument.
            Assert.Equal(5, chest.item[0]);
            // The last argument 2 shows in the bottom row's frameX: 72 on the left cell and 90 on
            // the right.
            Assert.Equal(new short[] { 72, 90 }, new[] { Main.tile[330, 99].frameX, Main.tile[331, 99].frameX });
            // At 350, a call with the fourth argument true is expected to fail and one with false
            // to succeed.
            Assert.False(WorldGen.AddBuriedChest(350, 60, 5, true, 0));
            Assert.True(WorldGen.AddBuriedChest(350, 60, 6, false, 0));
            // Removes the chests made above the floor in this square, so later tests do not find
            // them.
            for (int i = 0; i < Main.chest.Length; i++)
            {
                if (Main.chest[i] != null && Main.chest[i].x >= 320 && Main.chest[i].x < 380 && Main.chest[i].y < 100)
                {
                    Main.chest[i] = null;
                }
            }
        }

        [Fact]
        public void templeHullAndCleanerAndPather()
        {
            clear(400, 50, 40);
            // The path must end exactly at (415, 63) and leave wall 87 on the way, for example at
            // (413, 62).
            Vector2 end = WorldGen.templePather(new Vector2(410, 60), 415, 63);
            Assert.Equal(new Vector2(415, 63), end);
            Assert.Equal(87, Main.tile[413, 62].wall);
            // Row 55 is expected to gain type 226, while rows 54 and 60 stay inactive.
            WorldGen.outerTempled(410, 55);
            WorldGen.outerTempled(410, 54);
            WorldGen.outerTempled(410, 60);
            Assert.Equal(226, Main.tile[410, 55].type);
            Assert.True(Main.tile[410, 55].active());
            Assert.False(Main.tile[410, 54].active());
            Assert.False(Main.tile[410, 60].active());

            // Brick needs two brick neighbours to stay.
            put(430, 80, 226);
            put(431, 80, 226);
            put(430, 81, 226);
            // The order matters under the two-neighbour rule. Cleaning 430 first keeps it, because
            // 431 and (430, 81) still stand. Then 431 has only one brick neighbour, so it goes and
            // gets wall 87.
            WorldGen.templeCleaner(430, 80);
            WorldGen.templeCleaner(431, 80);
            Assert.False(Main.tile[431, 80].active());
            Assert.Equal(87, Main.tile[431, 80].wall);
            Assert.True(Main.tile[430, 80].active());
        }

        [Fact]
        public void newNPCHandsOutTheSpareSlotWhenAllAreTaken()
        {
            // Starting at the last slot, the first call takes it. The second call finds no free
            // slot from there and returns maxNPCs.
            int last = Main.maxNPCs - 1;
            Assert.Equal(last, NPC.NewNPC(16, 32, 5, last));
            Assert.True(Main.npc[last].active);
            Assert.Equal(new Vector2(16, 32), Main.npc[last].position);
            Assert.Equal(Main.maxNPCs, NPC.NewNPC(16, 32, 5, last));
            // Frees the slot again for the other tests.
            Main.npc[last].active = false;
        }
    }
}
