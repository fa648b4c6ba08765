/*
 * Builds a world in stages that all write the shared static tile grid. generateWorld fills every
 * cell from the surface down with ground, then calls makeTemple. makeTemple lays out a chain of
 * brick rooms, hollows them, links them with a path, wraps them in a brick hull, cuts an exit
 * tunnel with a door, and adds the altar and type 232 traps. makeTemple saves the temple's padded
 * bounds and room count in static fields, and templePart2 reads them to add dart traps, chests and
 * other objects by random sampling, so it must run after makeTemple. PlaceTile, SolidTile and the
 * smaller helpers do the per-cell checks that these stages call in their loops.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Terraria
{
	partial class WorldGen
	{
		/// <summary>
		/// One shared generator with the default time-based seed, so each run differs; every random
		/// choice here draws from it in sequence, so adding or removing a draw shifts all later
		/// results.
		/// </summary>
		public static Random genRand = new Random();
		/// <summary>
		/// Tile type written into every cell at or below the surface by generateWorld.
		/// </summary>
		public static int groundType = 1;
		public static int dungeonBrickType = 41;
		// The temple's bounds and room count, saved by makeTemple for templePart2.
		public static int tLeft;
		public static int tRight;
		public static int tTop;
		public static int tBottom;
		public static int tRooms;
		/// <summary>
		/// Running count of cells spread into by dWallOut; once it passes 1000 the fill stops
		/// spreading and sets dWallBroke.
		/// </summary>
		public static int dWallCount;
		public static bool dWallBroke;
		// The dungeon entrance's room sizes.
		public static double dxStrength1;
		public static double dyStrength1;
		public static double dxStrength2;
		public static double dyStrength2;
		public static int dMinY;
		public static int[] DPlatX = new int[300];
		public static int[] DPlatY = new int[300];
		public static int numDPlats;

		/// <summary>
		/// Makes the world: solid ground from the surface down, the temple deep in it and the
		/// dungeon entrance on the surface.
		/// </summary>
		public static void generateWorld()
		{
			// Every cell gets a fresh Tile, so earlier grid content is discarded; cells above
			// worldSurface stay inactive and form open air.
			for (int x = 0; x < Main.maxTilesX; x++)
			{
				for (int y = 0; y < Main.maxTilesY; y++)
				{
					Main.tile[x, y] = new Tile();
					if (y >= Main.worldSurface)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = (byte)WorldGen.groundType;
					}
				}
			}
			// The rooms run down and sideways from this point, a few hundred tiles at most, so the
			// temple and its margin stay inside the world.
			WorldGen.makeTemple(Main.maxTilesX / 2, (int)(Main.worldSurface + Main.maxTilesY) / 2 - 150);
			WorldGen.templePart2();
			// Next's upper bound is exclusive, so dxStrength1 is 25 to 39, dyStrength1 20 to 29,
			// dxStrength2 35 to 49 and dyStrength2 10 to 14; they are set before DungeonEnt is
			// called.
			WorldGen.dxStrength1 = WorldGen.genRand.Next(25, 40);
			WorldGen.dyStrength1 = WorldGen.genRand.Next(20, 30);
			WorldGen.dxStrength2 = WorldGen.genRand.Next(35, 50);
			WorldGen.dyStrength2 = WorldGen.genRand.Next(10, 15);
			// The entrance column is 250 tiles in from the left or the right edge with even odds;
			// Next(7, 10) gives 7, 8 or 9.
			int dungeonX = 250;
			if (WorldGen.genRand.Next(2) == 0)
			{
				dungeonX = Main.maxTilesX - 250;
			}
			WorldGen.DungeonEnt(dungeonX, (int)Main.worldSurface, WorldGen.dungeonBrickType, WorldGen.genRand.Next(7, 10));
		}

		/// <summary>
		/// True if the tile is active and of a solid type.
		/// </summary>
		public static bool SolidTile(int x, int y)
		{
			// tileSolid is indexed by the tile's type, so an inactive cell counts as not solid
			// whatever type it holds.
			return Main.tile[x, y].active() && Main.tileSolid[Main.tile[x, y].type];
		}

		/// <summary>
		/// Gives a tile that has no wall the wall type; mute is for a sound, which is not here.
		/// </summary>
		public static void PlaceWall(int x, int y, int type, bool mute)
		{
			if (Main.tile[x, y].wall == 0)
			{
				Main.tile[x, y].wall = (byte)type;
			}
		}

		/// <summary>
		/// Places a tile, or the whole object that the type makes, only where every cell is empty
		/// and what holds it is solid; otherwise nothing changes. Each cell gets the type and the
		/// frames of its column and row in the style. mute and plr are for a sound and a player,
		/// neither of which is here.
		/// </summary>
		public static void PlaceTile(int x, int y, int type, bool mute, bool forced, int plr, int style)
		{
			// left and top become the object's top-left cell; the cases below shift them from the
			// anchor (x, y) so the anchor sits on the bottom row, bottom-middle for the three-wide
			// types.
			int left = x;
			int top = y;
			int width = 1;
			int height = 1;
			// onFloor means each column needs a solid tile directly under the bottom row; the door
			// and every unlisted type skip that test.
			bool onFloor = true;
			if (type == 10)
			{
				// A door stands between solid tiles: (x, y) is its top cell under a solid tile,
				// else its bottom cell.
				height = 3;
				onFloor = false;
				if (!WorldGen.SolidTile(x, y - 1))
				{
					top = y - 2;
				}
				// Example: anchoring under a solid (x, y-1) keeps top = y, so (x, y+3) must be
				// solid as the floor while the door fills rows y to y+2.
				if (!WorldGen.SolidTile(x, top - 1) || !WorldGen.SolidTile(x, top + 3))
				{
					return;
				}
			}
			else if (type == 237 || type == 14)
			{
				width = 3;
				height = 2;
				left = x - 1;
				top = y - 1;
			}
			else if (type == 105)
			{
				width = 2;
				height = 3;
				top = y - 2;
			}
			else if (type == 18)
			{
				width = 2;
			}
			else if (type == 21)
			{
				width = 2;
				height = 2;
				top = y - 1;
			}
			else if (type == 15)
			{
				height = 2;
				top = y - 1;
			}
			else
			{
				onFloor = false;
			}
			// All checks finish before any cell is written, so a failed placement leaves the grid
			// untouched; forced skips only the occupied-cell test, not the floor test.
			for (int i = left; i < left + width; i++)
			{
				if (onFloor && !WorldGen.SolidTile(i, top + height))
				{
					return;
				}
				for (int j = top; j < top + height; j++)
				{
					if (Main.tile[i, j].active() && !forced)
					{
						return;
					}
				}
			}
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					Tile tile = Main.tile[left + i, top + j];
					tile.active(true);
					tile.type = (byte)type;
					// Frames advance 18 per cell and each style takes width columns of frames.
					// Example: a type 21 object of style 16 has width 2, so its right column gets
					// frameX (16*2+1)*18 = 594 and its lower row frameY 18.
					tile.frameX = (short)((style * width + i) * 18);
					tile.frameY = (short)(j * 18);
				}
			}
		}

		/// <summary>
		/// Walks from templePath toward the destination a tile at a time, clearing a brush around
		/// each step into open temple, and returns the destination once it stands on it.
		/// </summary>
		public static Vector2 templePather(Vector2 templePath, int destX, int destY)
		{
			// Coordinates are truncated to int; each step moves one tile on both axes toward the
			// target via Math.Sign, so the walk runs diagonally first and then straight. Example:
			// from (10, 10) to (13, 11) it visits (11, 11), (12, 11), (13, 11).
			int x = (int)templePath.X;
			int y = (int)templePath.Y;
			int brush = 2;
			while (true)
			{
				// Clears a 5×5 square around the current cell, including the start and the
				// destination, giving every cell wall 87 and no liquid.
				for (int i = x - brush; i <= x + brush; i++)
				{
					for (int j = y - brush; j <= y + brush; j++)
					{
						Main.tile[i, j].active(false);
						Main.tile[i, j].liquid = 0;
						Main.tile[i, j].wall = 87;
					}
				}
				// Returns only on reaching the destination, so the result always equals (destX,
				// destY).
				if (x == destX && y == destY)
				{
					return new Vector2(x, y);
				}
				x += Math.Sign(destX - x);
				y += Math.Sign(destY - y);
			}
		}

		/// <summary>
		/// A tile that is neither temple brick nor temple wall, with temple wall within 3 tiles,
		/// becomes temple brick, so tunnels that left the rooms get a brick hull.
		/// </summary>
		public static void outerTempled(int x, int y)
		{
			// Cells already temple brick or open temple are kept, so only other cells can be
			// turned into brick.
			if ((Main.tile[x, y].active() && Main.tile[x, y].type == 226) || Main.tile[x, y].wall == 87)
			{
				return;
			}
			// Checks the 7×7 square centred on the cell; the first temple-wall cell found decides,
			// and the new brick is unsloped, full height and dry.
			for (int i = x - 3; i <= x + 3; i++)
			{
				for (int j = y - 3; j <= y + 3; j++)
				{
					if (Main.tile[i, j].wall == 87)
					{
						Main.tile[x, y].active(true);
						Main.tile[x, y].type = 226;
						Main.tile[x, y].liquid = 0;
						Main.tile[x, y].slope(0);
						Main.tile[x, y].halfBrick(false);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Temple brick with fewer than two temple-brick neighbours on its four sides is removed,
		/// leaving the temple wall behind.
		/// </summary>
		public static void templeCleaner(int x, int y)
		{
			if (!Main.tile[x, y].active() || Main.tile[x, y].type != 226)
			{
				return;
			}
			// Only the four orthogonal neighbours count; a brick touching brick only diagonally or
			// on one side, say only above, has fewer than 2 and is removed.
			int neighbours = 0;
			if (Main.tile[x - 1, y].active() && Main.tile[x - 1, y].type == 226)
			{
				neighbours++;
			}
			if (Main.tile[x + 1, y].active() && Main.tile[x + 1, y].type == 226)
			{
				neighbours++;
			}
			if (Main.tile[x, y - 1].active() && Main.tile[x, y - 1].type == 226)
			{
				neighbours++;
			}
			if (Main.tile[x, y + 1].active() && Main.tile[x, y + 1].type == 226)
			{
				neighbours++;
			}
			if (neighbours < 2)
			{
				Main.tile[x, y].active(false);
				Main.tile[x, y].wall = 87;
			}
		}

		/// <summary>
		/// From an open temple tile down to the floor: a pressure plate on it, wired to a dart
		/// trap made of the nearest temple brick on the plate's row, within 40 tiles. False, with
		/// nothing changed, when there is no floor, the plate's cell is taken or no brick is near.
		/// </summary>
		public static bool mayanTrap(int x, int y)
		{
			int plateY = y;
			// Walks down until the cell below is solid, returning false if it reaches the last row
			// first; plateY ends on the cell resting on the floor.
			while (!WorldGen.SolidTile(x, plateY + 1))
			{
				plateY++;
				if (plateY + 1 >= Main.maxTilesY)
				{
					return false;
				}
			}
			// An active tile of any type here, solid or not, blocks the plate.
			if (Main.tile[x, plateY].active())
			{
				return false;
			}
			// A random side is searched first; if no brick lies within 40 tiles there, the other
			// side is tried once, and the k loop ends as soon as a trap column is found.
			int side = 1;
			if (WorldGen.genRand.Next(2) == 0)
			{
				side = -1;
			}
			int trapX = -1;
			for (int k = 0; k < 2 && trapX < 0; k++)
			{
				for (int i = 1; i <= 40; i++)
				{
					Tile tile = Main.tile[x + side * i, plateY];
					if (tile.active() && tile.type == 226)
					{
						trapX = x + side * i;
						break;
					}
				}
				if (trapX < 0)
				{
					side = -side;
				}
			}
			if (trapX < 0)
			{
				return false;
			}
			Main.tile[x, plateY].active(true);
			Main.tile[x, plateY].type = 135;
			Main.tile[x, plateY].frameX = 0;
			Main.tile[x, plateY].frameY = 0;
			// A trap left of the plate faces right (frameX 18), one right of it faces left (0).
			Main.tile[trapX, plateY].type = 137;
			Main.tile[trapX, plateY].frameX = (short)(side < 0 ? 18 : 0);
			Main.tile[trapX, plateY].frameY = 0;
			// Wire goes on every cell from the plate to the trap inclusive, joining them along the
			// row.
			for (int i = Math.Min(x, trapX); i <= Math.Max(x, trapX); i++)
			{
				Main.tile[i, plateY].wire(true);
			}
			return true;
		}

		/// <summary>
		/// Down from (x, y) to the floor, a chest of that style holding contain; with
		/// notNearOtherChests, not within 25 tiles of another chest.
		/// </summary>
		public static bool AddBuriedChest(int x, int y, int contain, bool notNearOtherChests, int style)
		{
			int floorY = y;
			// Unlike mayanTrap, the floor here is the first active tile of any type, solid or not;
			// PlaceTile still requires solid ground under both columns.
			while (!Main.tile[x, floorY + 1].active())
			{
				floorY++;
				if (floorY + 1 >= Main.maxTilesY)
				{
					return false;
				}
			}
			// index ends on the first free slot; the loop also looks at every chest for the distance.
			int index = -1;
			for (int i = Main.maxChests - 1; i >= 0; i--)
			{
				Chest other = Main.chest[i];
				if (other == null)
				{
					index = i;
				}
				else if (notNearOtherChests && Math.Abs(other.x - x) < 25 && Math.Abs(other.y - floorY) < 25)
				{
					// Reached when a chest is under 25 tiles away on both axes at once; a chest 30
					// tiles to the side but on the same row does not block.
					return false;
				}
			}
			if (index < 0)
			{
				return false;
			}
			// Type 21 is 2×2 with the anchor as its bottom-left cell, covering x to x+1 and
			// floorY-1 to floorY; success is read back from the grid because PlaceTile returns
			// nothing.
			WorldGen.PlaceTile(x, floorY, 21, true, false, -1, style);
			if (!Main.tile[x, floorY].active() || Main.tile[x, floorY].type != 21)
			{
				return false;
			}
			Main.chest[index] = new Chest();
			Main.chest[index].x = x;
			// The chest records its top-left cell, one row above the floor cell it was anchored
			// on.
			Main.chest[index].y = floorY - 1;
			Main.chest[index].item[0] = contain;
			return true;
		}

		/// <summary>
		/// Builds the temple around (x, y) in passes over the grid: a chain of non-overlapping
		/// rooms, a brick mass joining them, hollow interiors, a path walked through every room, a
		/// brick hull, an exit tunnel and door, the altar in the last room and type 232 traps. Its
		/// padded bounds and room count are saved for templePart2.
		/// </summary>
		public static void makeTemple(int x, int y)
		{
			Rectangle[] rooms = new Rectangle[40];
			// Integer division happens before the cast, so worldScale counts whole 4200-tile
			// widths; a world narrower than 4200 gives 0 and the room count range collapses to
			// Next(0, 0), which returns 0 rooms.
			float worldScale = (float)(Main.maxTilesX / 4200);
			// Room count scales with world width; with worldScale = 2 this draws 20 to 31 rooms, and
			// rooms holds at most 40, so worldScale above 2 can overrun it.
			int roomCount = WorldGen.genRand.Next((int)(worldScale * 10f), (int)(worldScale * 16f));
			// direction is the chain's sideways heading; firstDirection keeps its first value so
			// the exit tunnel can head the opposite way.
			int direction = 1;
			if (WorldGen.genRand.Next(2) == 0)
			{
				direction = -1;
			}
			int firstDirection = direction;
			int startX = x;
			int startY = y;
			int roomX = x;
			int roomY = y;
			// runLength is how many rooms are laid sideways before the chain steps down once; it
			// grows by one after each downward step, so horizontal runs get longer with depth.
			int runLength = WorldGen.genRand.Next(1, 3);
			int runCount = 0;
			for (int i = 0; i < roomCount; i++)
			{
				runCount++;
				int nextDirection = direction;
				int centerX = roomX;
				int centerY = roomY;
				bool overlaps = true;
				int width = 0;
				int height = 0;
				// gap starts at -10, so a sideways step from the previous centre is only width-9
				// or width-8 tiles; example: a room 40 wide lands 31 or 32 tiles from its anchor.
				int gap = -10;
				Rectangle room = new Rectangle(centerX - width / 2, centerY - height / 2, width, height);
				// Retries until the candidate room intersects none of the rooms already placed;
				// each retry rerolls size and offset from the same anchor roomX, roomY.
				while (overlaps)
				{
					centerX = roomX;
					centerY = roomY;
					width = WorldGen.genRand.Next(25, 50);
					height = WorldGen.genRand.Next(20, 35);
					if (height > width)
					{
						height = width;
					}
					// The last room, which later holds the altar, is larger: 75 to 88 wide after
					// the 1.5 factor, 50 to 55 tall after 1.25, and 5 to 9 rows lower.
					if (i == roomCount - 1)
					{
						width = WorldGen.genRand.Next(50, 60);
						height = WorldGen.genRand.Next(40, 45);
						if (height > width)
						{
							height = width;
						}
						width = (int)(width * 1.5f);
						height = (int)(height * 1.25f);
						centerY += WorldGen.genRand.Next(5, 10);
					}
					// After runLength sideways rooms the next room drops by height-9 or height-8
					// rows and the sideways heading flips, so the chain zigzags downward.
					if (runCount > runLength)
					{
						centerY += WorldGen.genRand.Next(height + 1, height + 3) + gap;
						centerX += WorldGen.genRand.Next(-5, 6);
						nextDirection = direction * -1;
					}
					else
					{
						centerX += (WorldGen.genRand.Next(width + 1, width + 3) + gap) * nextDirection;
						centerY += WorldGen.genRand.Next(-5, 6);
					}
					overlaps = false;
					room = new Rectangle(centerX - width / 2, centerY - height / 2, width, height);
					for (int j = 0; j < i; j++)
					{
						if (room.Intersects(rooms[j]))
						{
							overlaps = true;
						}
						// Each comparison has a 1-in-100 chance to widen gap by one, so a room
						// that keeps colliding is pushed gradually farther from its anchor; gap
						// resets only for the next room.
						if (WorldGen.genRand.Next(100) == 0)
						{
							gap++;
						}
					}
				}
				// runCount restarts at 1 because this room opens the new run, and runLength grows
				// so the next run is one room longer.
				if (runCount > runLength)
				{
					runLength++;
					runCount = 1;
				}
				rooms[i] = room;
				direction = nextDirection;
				roomX = centerX;
				roomY = centerY;
			}
			// For every ordered pair of rooms and each pairing of their left or right edges, a
			// vertical slice moves one step per axis from one edge toward the other, its top and
			// bottom converging separately, filling brick over its span after each step. This
			// forms one solid brick mass over all rooms and the space between them, at a cost of
			// four walks per pair.
			for (int k = 0; k < roomCount; k++)
			{
				for (int l = 0; l < 2; l++)
				{
					for (int m = 0; m < roomCount; m++)
					{
						for (int n = 0; n < 2; n++)
						{
							int fromX = rooms[k].X;
							if (l == 1)
							{
								fromX += rooms[k].Width - 1;
							}
							int fromTop = rooms[k].Y;
							int fromBottom = fromTop + rooms[k].Height;
							int toX = rooms[m].X;
							if (n == 1)
							{
								toX += rooms[m].Width - 1;
							}
							int toTop = rooms[m].Y;
							int toBottom = toTop + rooms[m].Height;
							while (fromX != toX || fromTop != toTop || fromBottom != toBottom)
							{
								if (fromX < toX)
								{
									fromX++;
								}
								if (fromX > toX)
								{
									fromX--;
								}
								if (fromTop < toTop)
								{
									fromTop++;
								}
								if (fromTop > toTop)
								{
									fromTop--;
								}
								if (fromBottom < toBottom)
								{
									fromBottom++;
								}
								if (fromBottom > toBottom)
								{
									fromBottom--;
								}
								for (int row = fromTop; row < fromBottom; row++)
								{
									Main.tile[fromX, row].active(true);
									Main.tile[fromX, row].type = 226;
									Main.tile[fromX, row].liquid = 0;
									Main.tile[fromX, row].slope(0);
									Main.tile[fromX, row].halfBrick(false);
								}
							}
						}
					}
				}
			}
			for (int r = 0; r < roomCount; r++)
			{
				// Next(1) returns only 0, so every room takes this branch.
				if (WorldGen.genRand.Next(1) == 0)
				{
					// The room is filled solid first; the inset of 3 to 7 tiles on each side then
					// stays as its walls.
					for (int i = rooms[r].X; i < rooms[r].X + rooms[r].Width; i++)
					{
						for (int j = rooms[r].Y; j < rooms[r].Y + rooms[r].Height; j++)
						{
							Main.tile[i, j].active(true);
							Main.tile[i, j].type = 226;
							Main.tile[i, j].liquid = 0;
							Main.tile[i, j].slope(0);
							Main.tile[i, j].halfBrick(false);
						}
					}
					int left = rooms[r].X;
					int right = left + rooms[r].Width;
					int top = rooms[r].Y;
					int bottom = top + rooms[r].Height;
					left += WorldGen.genRand.Next(3, 8);
					right -= WorldGen.genRand.Next(3, 8);
					top += WorldGen.genRand.Next(3, 8);
					bottom -= WorldGen.genRand.Next(3, 8);
					int hollowLeft = left;
					int hollowRight = right;
					int hollowTop = top;
					int hollowBottom = bottom;
					int midX = (left + right) / 2;
					int midY = (top + bottom) / 2;
					// The hollow's four edges drift by -1, 0 or +1 with a 1-in-20 chance per cell
					// and are clamped between the inset edge and the midpoint, so the hollow
					// always contains the midpoint and its walls come out uneven.
					for (int i = left; i < right; i++)
					{
						for (int j = top; j < bottom; j++)
						{
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowTop += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowBottom += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowLeft += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowRight += WorldGen.genRand.Next(-1, 2);
							}
							if (hollowLeft < left)
							{
								hollowLeft = left;
							}
							if (hollowRight > right)
							{
								hollowRight = right;
							}
							if (hollowTop < top)
							{
								hollowTop = top;
							}
							if (hollowBottom > bottom)
							{
								hollowBottom = bottom;
							}
							if (hollowLeft > midX)
							{
								hollowLeft = midX;
							}
							if (hollowRight < midX)
							{
								hollowRight = midX;
							}
							if (hollowTop > midY)
							{
								hollowTop = midY;
							}
							if (hollowBottom < midY)
							{
								hollowBottom = midY;
							}
							if (i >= hollowLeft && i < hollowRight && j >= hollowTop && j <= hollowBottom)
							{
								Main.tile[i, j].active(false);
								Main.tile[i, j].wall = 87;
							}
						}
					}
					// A second pass in reverse order continues from the edges the first pass left,
					// carving more of the inset area with different roughness.
					for (int j = bottom; j > top; j--)
					{
						for (int i = right; i > left; i--)
						{
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowTop += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowBottom += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowLeft += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								hollowRight += WorldGen.genRand.Next(-1, 2);
							}
							if (hollowLeft < left)
							{
								hollowLeft = left;
							}
							if (hollowRight > right)
							{
								hollowRight = right;
							}
							if (hollowTop < top)
							{
								hollowTop = top;
							}
							if (hollowBottom > bottom)
							{
								hollowBottom = bottom;
							}
							if (hollowLeft > midX)
							{
								hollowLeft = midX;
							}
							if (hollowRight < midX)
							{
								hollowRight = midX;
							}
							if (hollowTop > midY)
							{
								hollowTop = midY;
							}
							if (hollowBottom < midY)
							{
								hollowBottom = midY;
							}
							if (i >= hollowLeft && i < hollowRight && j >= hollowTop && j <= hollowBottom)
							{
								Main.tile[i, j].active(false);
								Main.tile[i, j].wall = 87;
							}
						}
					}
				}
			}
			// The path starts at (x, y) and enters each room at a random point at least 8 tiles
			// inside its edges; rooms are at least 25 by 20, so the shrunk area is never empty.
			Vector2 path = new Vector2(startX, startY);
			for (int r = 0; r < roomCount; r++)
			{
				Rectangle target = rooms[r];
				target.X += 8;
				target.Y += 8;
				target.Width -= 16;
				target.Height -= 16;
				bool seeking = true;
				while (seeking)
				{
					int targetX = WorldGen.genRand.Next(target.X, target.X + target.Width);
					int targetY = WorldGen.genRand.Next(target.Y, target.Y + target.Height);
					path = WorldGen.templePather(path, targetX, targetY);
					if (path.X == targetX && path.Y == targetY)
					{
						seeking = false;
					}
				}
				if (r < roomCount - 1)
				{
					// Two times in three the path aims toward the next room: if that room lies
					// wholly below, at its top edge 20% across when it starts left of this room
					// and 80% otherwise; if not, at the midpoint between both centres and 80% down
					// the next room.
					if (WorldGen.genRand.Next(3) != 0)
					{
						int next = r + 1;
						if (rooms[next].Y >= rooms[r].Y + rooms[r].Height)
						{
							target.X = rooms[next].X;
							if (rooms[next].X < rooms[r].X)
							{
								target.X += (int)(rooms[next].Width * 0.2f);
							}
							else
							{
								target.X += (int)(rooms[next].Width * 0.8f);
							}
							target.Y = rooms[next].Y;
						}
						else
						{
							target.X = (rooms[r].X + rooms[r].Width / 2 + (rooms[next].X + rooms[next].Width / 2)) / 2;
							target.Y = (int)(rooms[next].Y + rooms[next].Height * 0.8f);
						}
						int aimX = target.X;
						int aimY = target.Y;
						bool seekingNext = true;
						while (seekingNext)
						{
							// Next(aim-6, aim+7) gives offsets of -6 to +6, so the path ends
							// within a 13×13 square around the aim.
							int targetX = WorldGen.genRand.Next(aimX - 6, aimX + 7);
							int targetY = WorldGen.genRand.Next(aimY - 6, aimY + 7);
							path = WorldGen.templePather(path, targetX, targetY);
							if (path.X == targetX && path.Y == targetY)
							{
								seekingNext = false;
							}
						}
					}
					else
					{
						int next = r + 1;
						// The remaining third aims at the midpoint between the two room centres,
						// jittered the same way.
						int aimX = (rooms[r].X + rooms[r].Width / 2 + (rooms[next].X + rooms[next].Width / 2)) / 2;
						int aimY = (rooms[r].Y + rooms[r].Height / 2 + (rooms[next].Y + rooms[next].Height / 2)) / 2;
						bool seekingMiddle = true;
						while (seekingMiddle)
						{
							int targetX = WorldGen.genRand.Next(aimX - 6, aimX + 7);
							int targetY = WorldGen.genRand.Next(aimY - 6, aimY + 7);
							path = WorldGen.templePather(path, targetX, targetY);
							if (path.X == targetX && path.Y == targetY)
							{
								seekingMiddle = false;
							}
						}
					}
				}
			}
			// Bounds start at opposite extremes so the first room replaces them; after the loop
			// they enclose every room, then grow by 10 tiles on each side.
			int templeLeft = Main.maxTilesX - 20;
			int templeRight = 20;
			int templeTop = Main.maxTilesY - 20;
			int templeBottom = 20;
			for (int r = 0; r < roomCount; r++)
			{
				if (rooms[r].X < templeLeft)
				{
					templeLeft = rooms[r].X;
				}
				if (rooms[r].X + rooms[r].Width > templeRight)
				{
					templeRight = rooms[r].X + rooms[r].Width;
				}
				if (rooms[r].Y < templeTop)
				{
					templeTop = rooms[r].Y;
				}
				if (rooms[r].Y + rooms[r].Height > templeBottom)
				{
					templeBottom = rooms[r].Y + rooms[r].Height;
				}
			}
			templeLeft -= 10;
			templeRight += 10;
			templeTop -= 10;
			templeBottom += 10;
			// outerTempled runs in several sweep orders so its effect spreads from every
			// direction.
			for (int i = templeLeft; i < templeRight; i++)
			{
				for (int j = templeTop; j < templeBottom; j++)
				{
					WorldGen.outerTempled(i, j);
				}
			}
			for (int i = templeRight; i >= templeLeft; i--)
			{
				for (int j = templeTop; j < templeBottom; j++)
				{
					WorldGen.outerTempled(i, j);
				}
			}
			for (int j = templeTop; j < templeBottom; j++)
			{
				for (int i = templeLeft; i < templeRight; i++)
				{
					WorldGen.outerTempled(i, j);
				}
			}
			for (int j = templeBottom; j >= templeTop; j--)
			{
				for (int i = templeLeft; i < templeRight; i++)
				{
					WorldGen.outerTempled(i, j);
				}
			}
			// The exit tunnel starts at (x, y) and heads opposite to the chain's first sideways
			// step.
			direction = -firstDirection;
			Vector2 tunnel = new Vector2(startX, startY);
			int halfHeight = WorldGen.genRand.Next(2, 5);
			bool digging = true;
			int steps = 0;
			int stepsPerRise = WorldGen.genRand.Next(9, 14);
			// It rises one row every 9 to 13 steps and carves 2×halfHeight rows (4 to 8); example:
			// halfHeight 3 at row Y clears rows Y-3 to Y+2. It goes on while any cell in the new
			// column is temple brick or temple wall, stopping at the first column with neither.
			while (digging)
			{
				steps++;
				if (steps >= stepsPerRise)
				{
					steps = 0;
					tunnel.Y -= 1f;
				}
				tunnel.X += direction;
				int tunnelX = (int)tunnel.X;
				digging = false;
				for (int j = (int)tunnel.Y - halfHeight; j < (int)tunnel.Y + halfHeight; j++)
				{
					if (Main.tile[tunnelX, j].wall == 87 || (Main.tile[tunnelX, j].active() && Main.tile[tunnelX, j].type == 226))
					{
						digging = true;
					}
					if (Main.tile[tunnelX, j].active() && Main.tile[tunnelX, j].type == 226)
					{
						Main.tile[tunnelX, j].active(false);
						Main.tile[tunnelX, j].wall = 87;
					}
				}
			}
			// The door column is x: from (x, y) it drops to the first active tile, then doorY sits
			// 4 rows above it.
			int doorX = startX;
			int doorY = startY;
			while (!Main.tile[doorX, doorY].active())
			{
				doorY++;
			}
			doorY -= 4;
			int columnTop = doorY;
			// Climbs while the cell is brick or temple wall, then a 3-wide brick column fills from
			// two rows below that top down to doorY.
			while ((Main.tile[doorX, columnTop].active() && Main.tile[doorX, columnTop].type == 226) || Main.tile[doorX, columnTop].wall == 87)
			{
				columnTop--;
			}
			columnTop += 2;
			for (int i = doorX - 1; i <= doorX + 1; i++)
			{
				for (int j = columnTop; j <= doorY; j++)
				{
					Main.tile[i, j].active(true);
					Main.tile[i, j].type = 226;
					Main.tile[i, j].liquid = 0;
					Main.tile[i, j].slope(0);
					Main.tile[i, j].halfBrick(false);
				}
			}
			// A 9×4 opening is cleared around the door row, then a 3-wide pillar from doorY-5 to
			// doorY+8 is rebuilt and its middle three rows cleared, leaving a 3×3 gap with brick
			// above and below.
			for (int i = doorX - 4; i <= doorX + 4; i++)
			{
				for (int j = doorY - 1; j < doorY + 3; j++)
				{
					Main.tile[i, j].active(false);
					Main.tile[i, j].wall = 87;
				}
			}
			for (int i = doorX - 1; i <= doorX + 1; i++)
			{
				for (int j = doorY - 5; j <= doorY + 8; j++)
				{
					Main.tile[i, j].active(true);
					Main.tile[i, j].type = 226;
					Main.tile[i, j].liquid = 0;
					Main.tile[i, j].slope(0);
					Main.tile[i, j].halfBrick(false);
				}
			}
			for (int i = doorX - 1; i <= doorX + 1; i++)
			{
				for (int j = doorY; j < doorY + 3; j++)
				{
					Main.tile[i, j].active(false);
					Main.tile[i, j].wall = 87;
				}
			}
			// The brick at doorY-1 is solid, so the door fills doorY to doorY+2 and needs doorY+3
			// solid, which the pillar supplies.
			WorldGen.PlaceTile(doorX, doorY, 10, true, false, -1, 11);
			// Two sweeps in opposite orders, since removing a brick can leave a neighbour with
			// fewer than two and the second sweep catches such bricks.
			for (int i = templeLeft; i < templeRight; i++)
			{
				for (int j = templeTop; j < templeBottom; j++)
				{
					WorldGen.templeCleaner(i, j);
				}
			}
			for (int j = templeBottom; j >= templeTop; j--)
			{
				for (int i = templeRight; i >= templeLeft; i--)
				{
					WorldGen.templeCleaner(i, j);
				}
			}
			// A cell whose 3×3 neighbourhood is all temple brick or temple wall gets wall 87, so
			// brick inside the temple is backed by wall; the break leaves only the inner loop.
			for (int i = templeLeft; i < templeRight; i++)
			{
				for (int j = templeTop; j < templeBottom; j++)
				{
					bool enclosed = true;
					for (int k = i - 1; k <= i + 1; k++)
					{
						for (int l = j - 1; l <= j + 1; l++)
						{
							if ((!Main.tile[k, l].active() || Main.tile[k, l].type != 226) && Main.tile[k, l].wall != 87)
							{
								enclosed = false;
								break;
							}
						}
					}
					if (enclosed)
					{
						Main.tile[i, j].wall = 87;
					}
				}
			}
			// Up to 1000 random cells in the last room are tried for the 3×2 altar, type 237,
			// which PlaceTile accepts only on an empty 3×2 over solid floor; after that a spot
			// near the room's centre is built directly.
			int tries = 0;
			while (true)
			{
				tries++;
				Rectangle lastRect = rooms[roomCount - 1];
				int altarX = lastRect.X + WorldGen.genRand.Next(lastRect.Width);
				int altarY = lastRect.Y + WorldGen.genRand.Next(lastRect.Height);
				WorldGen.PlaceTile(altarX, altarY, 237, false, false, -1, 0);
				if (Main.tile[altarX, altarY].type != 237)
				{
					if (tries < 1000)
					{
						continue;
					}
					altarY = (int)(lastRect.Y + lastRect.Height / 2f);
					altarX = lastRect.X + lastRect.Width / 2;
					altarX += WorldGen.genRand.Next(-10, 11);
					altarY += WorldGen.genRand.Next(-10, 11);
					// Drops to the first active tile, lays three bricks there, and writes the
					// altar's six cells in the two rows above them with frames by column and row,
					// bypassing PlaceTile's checks; x and y are reused as scratch.
					while (!Main.tile[altarX, altarY].active())
					{
						altarY++;
					}
					Main.tile[altarX - 1, altarY].active(true);
					Main.tile[altarX - 1, altarY].slope(0);
					Main.tile[altarX - 1, altarY].halfBrick(false);
					Main.tile[altarX - 1, altarY].type = 226;
					Main.tile[altarX, altarY].active(true);
					Main.tile[altarX, altarY].slope(0);
					Main.tile[altarX, altarY].halfBrick(false);
					Main.tile[altarX, altarY].type = 226;
					Main.tile[altarX + 1, altarY].active(true);
					Main.tile[altarX + 1, altarY].slope(0);
					Main.tile[altarX + 1, altarY].halfBrick(false);
					Main.tile[altarX + 1, altarY].type = 226;
					altarY -= 2;
					altarX--;
					for (int i = 0; i <= 2; i++)
					{
						for (int j = 0; j <= 1; j++)
						{
							x = altarX + i;
							y = altarY + j;
							Main.tile[x, y].active(true);
							Main.tile[x, y].type = 237;
							Main.tile[x, y].frameX = (short)(i * 18);
							Main.tile[x, y].frameY = (short)(j * 18);
						}
					}
				}
				// Both outcomes leave the loop here; continue is the only way back to the top.
				break;
			}
			// Target is roomCount × 1.1 scaled by 0.75 to 1.25; example: 25 rooms gives 27.5, so
			// 21 to 35 successes, since the loop runs while the value is above zero and a fraction
			// costs a whole round.
			float spikeTraps = roomCount * 1.1f;
			spikeTraps *= 1f + WorldGen.genRand.Next(-25, 26) * 0.01f;
			int misses = 0;
			while (spikeTraps > 0f)
			{
				misses++;
				int r = WorldGen.genRand.Next(roomCount);
				int spotX = WorldGen.genRand.Next(rooms[r].X, rooms[r].X + rooms[r].Width);
				int spotY = WorldGen.genRand.Next(rooms[r].Y, rooms[r].Y + rooms[r].Height);
				// Only open temple cells in a random room start a trap; other cells just count as
				// a miss.
				if (Main.tile[spotX, spotY].wall == 87 && !Main.tile[spotX, spotY].active())
				{
					bool placed = false;
					// Half the time the trap lines a floor or ceiling: the search walks up or down
					// to the first active tile, then steps back to the last open cell.
					if (WorldGen.genRand.Next(2) == 0)
					{
						int step = 1;
						if (WorldGen.genRand.Next(2) == 0)
						{
							step = -1;
						}
						while (!Main.tile[spotX, spotY].active())
						{
							spotY += step;
						}
						spotY -= step;
						int alternate = WorldGen.genRand.Next(2);
						int radius = WorldGen.genRand.Next(3, 10);
						bool clear = true;
						for (int j = spotX - radius; j < spotX + radius; j++)
						{
							for (int k = spotY - radius; k < spotY + radius; k++)
							{
								// Any type 10 tile in the square of side 2×radius cancels this
								// trap.
								if (Main.tile[j, k].active() && Main.tile[j, k].type == 10)
								{
									clear = false;
									break;
								}
							}
						}
						if (clear)
						{
							for (int i = spotX - radius; i < spotX + radius; i++)
							{
								for (int j = spotY - radius; j < spotY + radius; j++)
								{
									// Converts each solid tile not yet type 232 whose neighbour
									// back toward the open cell is not solid, and alternate
									// toggles so each conversion also activates the cell above or
									// the cell below in turn.
									if (WorldGen.SolidTile(i, j) && Main.tile[i, j].type != 232 && !WorldGen.SolidTile(i, j - step))
									{
										Main.tile[i, j].type = 232;
										placed = true;
										if (alternate == 0)
										{
											Main.tile[i, j - 1].type = 232;
											Main.tile[i, j - 1].active(true);
										}
										else
										{
											Main.tile[i, j + 1].type = 232;
											Main.tile[i, j + 1].active(true);
										}
										alternate++;
										if (alternate > 1)
										{
											alternate = 0;
										}
									}
								}
							}
						}
						// Success resets misses and uses up one unit of the target.
						if (placed)
						{
							misses = 0;
							spikeTraps -= 1f;
						}
					}
					else
					{
						// The other half does the same sideways, lining a left or right face.
						int step = 1;
						if (WorldGen.genRand.Next(2) == 0)
						{
							step = -1;
						}
						while (!Main.tile[spotX, spotY].active())
						{
							spotX += step;
						}
						spotX -= step;
						int alternate = WorldGen.genRand.Next(2);
						int radius = WorldGen.genRand.Next(3, 10);
						bool clear = true;
						for (int i = spotX - radius; i < spotX + radius; i++)
						{
							for (int j = spotY - radius; j < spotY + radius; j++)
							{
								if (Main.tile[i, j].active() && Main.tile[i, j].type == 10)
								{
									clear = false;
									break;
								}
							}
						}
						if (clear)
						{
							for (int i = spotX - radius; i < spotX + radius; i++)
							{
								for (int j = spotY - radius; j < spotY + radius; j++)
								{
									if (WorldGen.SolidTile(i, j) && Main.tile[i, j].type != 232 && !WorldGen.SolidTile(i - step, j))
									{
										Main.tile[i, j].type = 232;
										placed = true;
										if (alternate == 0)
										{
											Main.tile[i - 1, j].type = 232;
											Main.tile[i - 1, j].active(true);
										}
										else
										{
											Main.tile[i + 1, j].type = 232;
											Main.tile[i + 1, j].active(true);
										}
										alternate++;
										if (alternate > 1)
										{
											alternate = 0;
										}
									}
								}
							}
						}
						if (placed)
						{
							misses = 0;
							spikeTraps -= 1f;
						}
					}
				}
				// After 1000 rounds without a success one unit of the target is dropped anyway, so
				// the loop ends even when no spot fits.
				if (misses > 1000)
				{
					misses = 0;
					spikeTraps -= 1f;
				}
			}
			WorldGen.tLeft = templeLeft;
			WorldGen.tRight = templeRight;
			WorldGen.tTop = templeTop;
			WorldGen.tBottom = templeBottom;
			WorldGen.tRooms = roomCount;
		}
		/// <summary>
		/// Fills the temple saved by makeTemple with dart traps, chests, type 105 objects and
		/// furniture, each count scaled from the room count by a random factor and each placed by
		/// sampling random cells in the saved bounds. Type 232 is marked not solid for the later
		/// placements and marked solid again at the end.
		/// </summary>
		public static void templePart2()
		{
			int left = WorldGen.tLeft;
			int right = WorldGen.tRight;
			int top = WorldGen.tTop;
			int bottom = WorldGen.tBottom;
			int roomCount = WorldGen.tRooms;
			// Example: 25 rooms gives 47.5, scaled by 0.85 to 1.15; after 100 misses in a row one
			// unit is dropped, which bounds the loop.
			float toPlace = roomCount * 1.9f;
			toPlace *= 1f + WorldGen.genRand.Next(-15, 16) * 0.01f;
			int misses = 0;
			while (toPlace > 0f)
			{
				int spotX = WorldGen.genRand.Next(left, right);
				int spotY = WorldGen.genRand.Next(top, bottom);
				if (Main.tile[spotX, spotY].wall == 87 && !Main.tile[spotX, spotY].active())
				{
					if (WorldGen.mayanTrap(spotX, spotY))
					{
						toPlace -= 1f;
						misses = 0;
					}
					else
					{
						misses++;
					}
				}
				else
				{
					misses++;
				}
				if (misses > 100)
				{
					misses = 0;
					toPlace -= 1f;
				}
			}
			// From here to the end SolidTile reports type 232 tiles as not solid, so PlaceTile's
			// floor test will not stand chests, type 105 objects or furniture on them.
			Main.tileSolid[232] = false;
			float chests = roomCount * 0.35f;
			chests *= 1f + WorldGen.genRand.Next(-15, 16) * 0.01f;
			// contain goes into slot 0 of each chest; chests use style 16 and keep under-25-tile
			// distance from every other chest.
			int contain = 1293;
			misses = 0;
			while (chests > 0f)
			{
				int spotX = WorldGen.genRand.Next(left, right);
				int spotY = WorldGen.genRand.Next(top, bottom);
				if (Main.tile[spotX, spotY].wall == 87 && !Main.tile[spotX, spotY].active() && WorldGen.AddBuriedChest(spotX, spotY, contain, true, 16))
				{
					chests -= 1f;
					misses = 0;
				}
				// misses counts every round and is reset only on success, then counted as 1 at
				// once; after 10000 rounds the loop gives up with chests still owed.
				misses++;
				if (misses > 10000)
				{
					break;
				}
			}
			// Target is roomCount × 1.25 scaled by 0.75 to 1.35, since Next's exclusive bound
			// makes 35 the top offset.
			toPlace = roomCount * 1.25f;
			toPlace *= 1f + WorldGen.genRand.Next(-25, 36) * 0.01f;
			misses = 0;
			while (toPlace > 0f)
			{
				misses++;
				int spotX = WorldGen.genRand.Next(left, right);
				int spotY = WorldGen.genRand.Next(top, bottom);
				if (Main.tile[spotX, spotY].wall == 87 && !Main.tile[spotX, spotY].active())
				{
					// Walks down from an open cell to the first active tile, stopping past bottom;
					// the decrement lands on the open cell resting on it. Type 105 is 2 wide and 3
					// tall, anchored bottom-left, with style 43 to 45.
					int floorY = spotY;
					while (!Main.tile[spotX, floorY].active())
					{
						floorY++;
						if (floorY > bottom)
						{
							break;
						}
					}
					floorY--;
					if (floorY <= bottom)
					{
						WorldGen.PlaceTile(spotX, floorY, 105, true, false, -1, WorldGen.genRand.Next(43, 46));
						if (Main.tile[spotX, floorY].type == 105)
						{
							toPlace -= 1f;
						}
					}
				}
				if (misses > 10000)
				{
					break;
				}
			}
			// Target is roomCount × 1.35 scaled by 0.85 to 1.25.
			toPlace = roomCount * 1.35f;
			toPlace *= 1f + WorldGen.genRand.Next(-15, 26) * 0.01f;
			misses = 0;
			while (toPlace > 0f)
			{
				misses++;
				int spotX = WorldGen.genRand.Next(left, right);
				int spotY = WorldGen.genRand.Next(top, bottom);
				if (Main.tile[spotX, spotY].wall == 87 && !Main.tile[spotX, spotY].active())
				{
					int floorY = spotY;
					while (!Main.tile[spotX, floorY].active())
					{
						floorY++;
						if (floorY > bottom)
						{
							break;
						}
					}
					floorY--;
					if (floorY <= bottom)
					{
						// One of three types with equal odds: 18 (2×1), 14 (3×2 centred on the
						// spot) or 15 (1×2), each with a fixed style; success is checked by
						// reading the anchor's type back.
						int furniture = WorldGen.genRand.Next(3);
						if (furniture == 0)
						{
							WorldGen.PlaceTile(spotX, floorY, 18, true, false, -1, 10);
							if (Main.tile[spotX, floorY].type == 18)
							{
								toPlace -= 1f;
							}
						}
						else
						{
							if (furniture == 1)
							{
								WorldGen.PlaceTile(spotX, floorY, 14, true, false, -1, 9);
								if (Main.tile[spotX, floorY].type == 14)
								{
									toPlace -= 1f;
								}
							}
							else
							{
								if (furniture == 2)
								{
									WorldGen.PlaceTile(spotX, floorY, 15, true, false, -1, 12);
									if (Main.tile[spotX, floorY].type == 15)
									{
										toPlace -= 1f;
									}
								}
							}
						}
					}
				}
				if (misses > 10000)
				{
					break;
				}
			}
			// Restores solidity so later code sees type 232 tiles as solid again.
			Main.tileSolid[232] = true;
		}
		/// <summary>
		/// Recursive flood fill that gives wall to connected non-solid cells that already carry a
		/// nonzero wall other than wall; a cell that is solid, bare or already painted is given
		/// wall only if active, and the fill does not spread from it. Each spread counts in
		/// dWallCount, and past 1000 the cell gets wall 17, dWallBroke is set and that branch
		/// stops; recursion depth grows with the filled area.
		/// </summary>
		public static void dWallOut(int x, int y, int wall)
		{
			if (!WorldGen.SolidTile(x, y) && Main.tile[x, y].wall != wall && Main.tile[x, y].wall > 0)
			{
				WorldGen.dWallCount++;
				if (WorldGen.dWallCount > 1000)
				{
					Main.tile[x, y].wall = 17;
					WorldGen.dWallBroke = true;
					return;
				}
				Main.tile[x, y].wall = (byte)wall;
				if (Main.tile[x - 1, y].wall != wall)
				{
					WorldGen.dWallOut(x - 1, y, wall);
				}
				if (Main.tile[x + 1, y].wall != wall)
				{
					WorldGen.dWallOut(x + 1, y, wall);
				}
				if (Main.tile[x, y - 1].wall != wall)
				{
					WorldGen.dWallOut(x, y - 1, wall);
				}
				if (Main.tile[x, y + 1].wall != wall)
				{
					WorldGen.dWallOut(x, y + 1, wall);
					return;
				}
			}
			else
			{
				if (Main.tile[x, y].active())
				{
					Main.tile[x, y].wall = (byte)wall;
				}
			}
		}
		/// <summary>
		/// True if any active tile of any type lies in the 8×6 box from x-4 to x+3 and y-3 to y+2.
		/// </summary>
		public static bool nearPicture(int x, int y)
		{
			for (int i = x - 4; i <= x + 3; i++)
			{
				for (int j = y - 3; j <= y + 2; j++)
				{
					if (Main.tile[i, j].active())
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// True if a type 240, 241 or 242 tile lies nearby; over wall 7, 8 or 9 the search box is
		/// 31×21 tiles, elsewhere 17×11.
		/// </summary>
		public static bool nearPicture2(int x, int y)
		{
			if (Main.tile[x, y].wall == 7 || Main.tile[x, y].wall == 8 || Main.tile[x, y].wall == 9)
			{
				for (int i = x - 15; i <= x + 15; i++)
				{
					for (int j = y - 10; j <= y + 10; j++)
					{
						if (Main.tile[i, j].active() && (Main.tile[i, j].type == 240 || Main.tile[i, j].type == 241 || Main.tile[i, j].type == 242))
						{
							return true;
						}
					}
				}
			}
			else
			{
				for (int k = x - 8; k <= x + 8; k++)
				{
					for (int l = y - 5; l <= y + 5; l++)
					{
						if (Main.tile[k, l].active() && (Main.tile[k, l].type == 240 || Main.tile[k, l].type == 241 || Main.tile[k, l].type == 242))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
