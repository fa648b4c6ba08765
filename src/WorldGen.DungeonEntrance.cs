/*
 * Builds a dungeon entrance around column i, row j by writing straight into the shared Main.tile
 * grid and WorldGen's dungeon state. A first block shell sized by dxStrength1/dyStrength1 gets
 * towers, crenels and a foundation, then is hollowed with walls kept. A second,
 * dxStrength2/dyStrength2-sized shell is placed beside it, toward the world's centre, and hollowed
 * with walls removed. Its floor row becomes Main.dungeonX/Y, where an NPC is spawned. The bounds
 * variables and the moving position are reused from stage to stage, so each step depends on the
 * geometry the earlier steps left behind.
 */
using Microsoft.Xna.Framework;

namespace Terraria
{
	internal partial class WorldGen
	{
		public static void DungeonEnt(int i, int j, int tileType, int wallType)
		{
			// Clears liquid and lava in a square about 120 tiles wide before any blocks are
			// placed; the exclusive upper bounds make k run from i-60 to i+59.
			int clearRadius = 60;
			for (int k = i - clearRadius; k < i + clearRadius; k++)
			{
				for (int l = j - clearRadius; l < j + clearRadius; l++)
				{
					Main.tile[k, l].liquid = 0;
					Main.tile[k, l].lava(false);
				}
			}
			double roomWidth = WorldGen.dxStrength1;
			double roomHeight = WorldGen.dyStrength1;
			Vector2 position;
			position.X = i;
			// Centres the first room vertically on j. For example, j = 300 with dyStrength1 = 20
			// gives position.Y = 290, which is also stored in dMinY.
			position.Y = j - (float)roomHeight / 2f;
			WorldGen.dMinY = (int)position.Y;
			// direction is +1 when i lies in the left half of the world and -1 in the right half,
			// so the second structure is always offset toward the centre.
			int direction = 1;
			if (i > Main.maxTilesX / 2)
			{
				direction = -1;
			}
			// The outer shell reaches 0.6 of the room size plus a random 2–4 tile margin, or 8–15
			// below because Next's upper bound is exclusive. With X = 500 and width 30, left lands
			// between 478 and 480.
			int left = (int)(position.X - roomWidth * 0.6f - WorldGen.genRand.Next(2, 5));
			int right = (int)(position.X + roomWidth * 0.6f + WorldGen.genRand.Next(2, 5));
			int top = (int)(position.Y - roomHeight * 0.6f - WorldGen.genRand.Next(2, 5));
			int bottom = (int)(position.Y + roomHeight * 0.6f + WorldGen.genRand.Next(8, 16));
			// The clamps keep loop ranges inside the grid; right and bottom are exclusive limits,
			// so clamping them to maxTiles is enough.
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int m = left; m < right; m++)
			{
				for (int n = top; n < bottom; n++)
				{
					Main.tile[m, n].liquid = 0;
					// Tiles that already carry wallType are skipped so earlier dungeon work
					// survives. Other tiles become solid, and only those at least two tiles in
					// from the edge get wallType, which leaves a wall-less rim.
					if (Main.tile[m, n].wall != wallType)
					{
						Main.tile[m, n].wall = 0;
						if (m > left + 1 && m < right - 2 && n > top + 1 && n < bottom - 2)
						{
							Main.tile[m, n].wall = (byte)wallType;
						}
						Main.tile[m, n].active(true);
						Main.tile[m, n].type = (byte)tileType;
					}
				}
			}
			// The left tower is 5–8 columns wide and rises 3–5 rows above the shell's top.
			int towerLeft = left;
			int towerRight = left + 5 + WorldGen.genRand.Next(4);
			int towerTop = top - 3 - WorldGen.genRand.Next(3);
			int towerBottom = top;
			for (int x = towerLeft; x < towerRight; x++)
			{
				for (int y = towerTop; y < towerBottom; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
			}
			towerLeft = right - 5 - WorldGen.genRand.Next(4);
			towerRight = right;
			towerTop = top - 3 - WorldGen.genRand.Next(3);
			towerBottom = top;
			for (int x = towerLeft; x < towerRight; x++)
			{
				for (int y = towerTop; y < towerBottom; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
			}
			// Crenels are 1–2 rows tall. After crenelSpacing filled columns, x jumps by
			// crenelSpacing and the loop adds one more. With spacing 3, columns left..left+2 are
			// filled and left+3..left+5 are left empty.
			int crenelHeight = 1 + WorldGen.genRand.Next(2);
			int crenelSpacing = 2 + WorldGen.genRand.Next(4);
			int crenelCount = 0;
			for (int x = left; x < right; x++)
			{
				for (int y = top - crenelHeight; y < top; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
				crenelCount++;
				if (crenelCount >= crenelSpacing)
				{
					x += crenelSpacing;
					crenelCount = 0;
				}
			}
			// The foundation fills every column of the shell from its bottom down to worldSurface,
			// keeping tiles that already have a dungeon wall, then sets wallType everywhere in
			// that strip.
			for (int x = left; x < right; x++)
			{
				for (int y = bottom; y < Main.worldSurface; y++)
				{
					if (!Main.wallDungeon[Main.tile[x, y].wall])
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
					Main.tile[x, y].wall = (byte)wallType;
				}
			}
			// Two wall passes, over the 0.6 box and then one tile wider, repaint wallType whatever
			// wall was there, covering part of the rim the shell loop left wall-less.
			left = (int)(position.X - roomWidth * 0.6f);
			right = (int)(position.X + roomWidth * 0.6f);
			top = (int)(position.Y - roomHeight * 0.6f);
			bottom = (int)(position.Y + roomHeight * 0.6f);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].wall = (byte)wallType;
				}
			}
			left = (int)(position.X - roomWidth * 0.6 - 1.0);
			right = (int)(position.X + roomWidth * 0.6 + 1.0);
			top = (int)(position.Y - roomHeight * 0.6 - 1.0);
			bottom = (int)(position.Y + roomHeight * 0.6 + 1.0);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].wall = (byte)wallType;
				}
			}
			// Hollows the 0.5 box: blocks are removed but wallType stays, so the walls left
			// between the 0.5 and 0.6 extents form the room's shell.
			left = (int)(position.X - roomWidth * 0.5);
			right = (int)(position.X + roomWidth * 0.5);
			top = (int)(position.Y - roomHeight * 0.5);
			bottom = (int)(position.Y + roomHeight * 0.5);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].active(false);
					Main.tile[x, y].wall = (byte)wallType;
				}
			}
			// platY is the first row below the hollow, because bottom is exclusive. Columns are
			// checked outward from the centre, left side first, for up to 19 steps, and the first
			// empty tile backed by a dungeon wall is appended at numDPlats. If none is found,
			// nothing is recorded.
			int platX = (int)position.X;
			int platY = bottom;
			for (int offset = 0; offset < 20; offset++)
			{
				platX = (int)position.X - offset;
				if (!Main.tile[platX, platY].active() && Main.wallDungeon[Main.tile[platX, platY].wall])
				{
					WorldGen.DPlatX[WorldGen.numDPlats] = platX;
					WorldGen.DPlatY[WorldGen.numDPlats] = platY;
					WorldGen.numDPlats++;
					break;
				}
				platX = (int)position.X + offset;
				if (!Main.tile[platX, platY].active() && Main.wallDungeon[Main.tile[platX, platY].wall])
				{
					WorldGen.DPlatX[WorldGen.numDPlats] = platX;
					WorldGen.DPlatY[WorldGen.numDPlats] = platY;
					WorldGen.numDPlats++;
					break;
				}
			}
			// Steps past the first room's 0.6 edge and down to its 0.5 bottom, then shifts by 0.55
			// of the new width and up half the new height. This lines up the bottoms of the two
			// rooms' 0.5 boxes.
			position.X += (float)roomWidth * 0.6f * direction;
			position.Y += (float)roomHeight * 0.5f;
			roomWidth = WorldGen.dxStrength2;
			roomHeight = WorldGen.dyStrength2;
			position.X += (float)roomWidth * 0.55f * direction;
			position.Y -= (float)roomHeight * 0.5f;
			// This shell uses smaller random margins: 1–2 tiles on the sides and top, 6–15 below.
			left = (int)(position.X - roomWidth * 0.6f - WorldGen.genRand.Next(1, 3));
			right = (int)(position.X + roomWidth * 0.6f + WorldGen.genRand.Next(1, 3));
			top = (int)(position.Y - roomHeight * 0.6f - WorldGen.genRand.Next(1, 3));
			bottom = (int)(position.Y + roomHeight * 0.6f + WorldGen.genRand.Next(6, 16));
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						bool placeBlock = true;
						// Columns outward of the second room's half-width edge, on the side away
						// from the first room, are skipped. Any block that is placed also resets
						// its wall to 0.
						if (direction < 0)
						{
							if (x < position.X - roomWidth * 0.5)
							{
								placeBlock = false;
							}
						}
						else if (x > position.X + roomWidth * 0.5 - 1.0)
						{
							placeBlock = false;
						}
						if (placeBlock)
						{
							Main.tile[x, y].wall = 0;
							Main.tile[x, y].active(true);
							Main.tile[x, y].type = (byte)tileType;
						}
					}
				}
			}
			// Same foundation fill as the first shell, using this shell's bounds.
			for (int x = left; x < right; x++)
			{
				for (int y = bottom; y < Main.worldSurface; y++)
				{
					if (!Main.wallDungeon[Main.tile[x, y].wall])
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
					Main.tile[x, y].wall = (byte)wallType;
				}
			}
			left = (int)(position.X - roomWidth * 0.5);
			right = (int)(position.X + roomWidth * 0.5);
			// The towers sit on the 0.5 edges rather than the shell's outer bounds; with direction
			// -1 the left tower starts one column further right.
			towerLeft = left;
			if (direction < 0)
			{
				towerLeft++;
			}
			towerRight = towerLeft + 5 + WorldGen.genRand.Next(4);
			towerTop = top - 3 - WorldGen.genRand.Next(3);
			towerBottom = top;
			for (int x = towerLeft; x < towerRight; x++)
			{
				for (int y = towerTop; y < towerBottom; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
			}
			towerLeft = right - 5 - WorldGen.genRand.Next(4);
			towerRight = right;
			towerTop = top - 3 - WorldGen.genRand.Next(3);
			towerBottom = top;
			for (int x = towerLeft; x < towerRight; x++)
			{
				for (int y = towerTop; y < towerBottom; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
			}
			crenelHeight = 1 + WorldGen.genRand.Next(2);
			crenelSpacing = 2 + WorldGen.genRand.Next(4);
			crenelCount = 0;
			// Crenels span left+1 through right-2; with direction -1, right is raised so they
			// reach one column further.
			if (direction < 0)
			{
				right++;
			}
			for (int x = left + 1; x < right - 1; x++)
			{
				for (int y = top - crenelHeight; y < top; y++)
				{
					if (Main.tile[x, y].wall != wallType)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)tileType;
					}
				}
				crenelCount++;
				if (crenelCount >= crenelSpacing)
				{
					x += crenelSpacing;
					crenelCount = 0;
				}
			}
			// Unlike the first room, this one ends with no walls: the 0.6 box is cleared of walls,
			// then the 0.5 box loses both blocks and walls.
			left = (int)(position.X - roomWidth * 0.6);
			right = (int)(position.X + roomWidth * 0.6);
			top = (int)(position.Y - roomHeight * 0.6);
			bottom = (int)(position.Y + roomHeight * 0.6);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].wall = 0;
				}
			}
			left = (int)(position.X - roomWidth * 0.5);
			right = (int)(position.X + roomWidth * 0.5);
			top = (int)(position.Y - roomHeight * 0.5);
			bottom = (int)(position.Y + roomHeight * 0.5);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].active(false);
					Main.tile[x, y].wall = 0;
				}
			}
			// Every empty tile in the row under the hollow becomes type 19. frameY is set only for
			// wallType 7, 8 or 9 and is left unchanged for any other value.
			for (int x = left; x < right; x++)
			{
				if (!Main.tile[x, bottom].active())
				{
					Main.tile[x, bottom].active(true);
					Main.tile[x, bottom].type = 19;
					if (wallType == 7)
					{
						Main.tile[x, bottom].frameY = 108;
					}
					if (wallType == 8)
					{
						Main.tile[x, bottom].frameY = 144;
					}
					if (wallType == 9)
					{
						Main.tile[x, bottom].frameY = 126;
					}
				}
			}
			// NPC.NewNPC takes pixel coordinates at 16 per tile, and the +8 centres the NPC in its
			// tile column; dungeonX = 480 gives x = 7688. The NPC's home is pinned to that floor
			// tile.
			Main.dungeonX = (int)position.X;
			Main.dungeonY = bottom;
			int npcIndex = NPC.NewNPC(Main.dungeonX * 16 + 8, Main.dungeonY * 16, 37, 0);
			Main.npc[npcIndex].homeless = false;
			Main.npc[npcIndex].homeTileX = Main.dungeonX;
			Main.npc[npcIndex].homeTileY = Main.dungeonY;
			// Builds a ramp on the far side over 50 columns. Each column starts one row deeper
			// than the last (column n fills from bottom+n to bottom+49), giving a
			// one-tile-per-column slope. Tiles with dungeon walls are left alone.
			if (direction == 1)
			{
				int slopeDepth = 0;
				for (int x = right; x < right + 50; x++)
				{
					slopeDepth++;
					for (int y = bottom + slopeDepth; y < bottom + 50; y++)
					{
						if (!Main.wallDungeon[Main.tile[x, y].wall])
						{
							Main.tile[x, y].active(true);
							Main.tile[x, y].type = (byte)tileType;
						}
					}
				}
			}
			else
			{
				int slopeDepth = 0;
				for (int x = left; x > left - 50; x--)
				{
					slopeDepth++;
					for (int y = bottom + slopeDepth; y < bottom + 50; y++)
					{
						if (!Main.wallDungeon[Main.tile[x, y].wall])
						{
							Main.tile[x, y].active(true);
							Main.tile[x, y].type = (byte)tileType;
						}
					}
				}
			}
			// Uses the 0.5-box top and bottom left over from the hollowing, pulled two columns in
			// from each side. After each run of crenelSpacing columns, 2×crenelSpacing columns are
			// skipped, so walls go up in stripes.
			crenelHeight = 1 + WorldGen.genRand.Next(2);
			crenelSpacing = 2 + WorldGen.genRand.Next(4);
			crenelCount = 0;
			left = (int)(position.X - roomWidth * 0.5);
			right = (int)(position.X + roomWidth * 0.5);
			left += 2;
			right -= 2;
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					WorldGen.PlaceWall(x, y, wallType, true);
				}
				crenelCount++;
				if (crenelCount >= crenelSpacing)
				{
					x += crenelSpacing * 2;
					crenelCount = 0;
				}
			}
			// Moves back toward the first room by 0.6 of the current width and down to the second
			// room's floor line, then centres a 15×3 box 1.5 rows above it. With X = 560 the box
			// spans columns 552–566, and its blocks are cleared to open a gap.
			position.X -= (float)roomWidth * 0.6f * direction;
			position.Y += (float)roomHeight * 0.5f;
			roomWidth = 15.0;
			roomHeight = 3.0;
			position.Y -= (float)roomHeight * 0.5f;
			left = (int)(position.X - roomWidth * 0.5);
			right = (int)(position.X + roomWidth * 0.5);
			top = (int)(position.Y - roomHeight * 0.5);
			bottom = (int)(position.Y + roomHeight * 0.5);
			if (left < 0)
			{
				left = 0;
			}
			if (right > Main.maxTilesX)
			{
				right = Main.maxTilesX;
			}
			if (top < 0)
			{
				top = 0;
			}
			if (bottom > Main.maxTilesY)
			{
				bottom = Main.maxTilesY;
			}
			for (int x = left; x < right; x++)
			{
				for (int y = top; y < bottom; y++)
				{
					Main.tile[x, y].active(false);
				}
			}
			// For direction -1 the point moves one column left before tile type 10, with style
			// argument 13, is placed one row below the gap's centre.
			if (direction < 0)
			{
				position.X -= 1f;
			}
			WorldGen.PlaceTile((int)position.X, (int)position.Y + 1, 10, true, false, -1, 13);
		}
	}
}
