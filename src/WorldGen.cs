using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Terraria
{
	partial class WorldGen
	{
		public static Random genRand = new Random();
		public static int groundType = 1;
		public static int dungeonBrickType = 41;
		// The temple's bounds and room count, saved by makeTemple for templePart2.
		public static int tLeft;
		public static int tRight;
		public static int tTop;
		public static int tBottom;
		public static int tRooms;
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
			WorldGen.dxStrength1 = (double)WorldGen.genRand.Next(25, 40);
			WorldGen.dyStrength1 = (double)WorldGen.genRand.Next(20, 30);
			WorldGen.dxStrength2 = (double)WorldGen.genRand.Next(35, 50);
			WorldGen.dyStrength2 = (double)WorldGen.genRand.Next(10, 15);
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
			int left = x;
			int top = y;
			int width = 1;
			int height = 1;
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
			int x = (int)templePath.X;
			int y = (int)templePath.Y;
			int brush = 2;
			while (true)
			{
				for (int i = x - brush; i <= x + brush; i++)
				{
					for (int j = y - brush; j <= y + brush; j++)
					{
						Main.tile[i, j].active(false);
						Main.tile[i, j].liquid = 0;
						Main.tile[i, j].wall = 87;
					}
				}
				if (x == destX && y == destY)
				{
					return new Vector2((float)x, (float)y);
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
			if ((Main.tile[x, y].active() && Main.tile[x, y].type == 226) || Main.tile[x, y].wall == 87)
			{
				return;
			}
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
			while (!WorldGen.SolidTile(x, plateY + 1))
			{
				plateY++;
				if (plateY + 1 >= Main.maxTilesY)
				{
					return false;
				}
			}
			if (Main.tile[x, plateY].active())
			{
				return false;
			}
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
					return false;
				}
			}
			if (index < 0)
			{
				return false;
			}
			WorldGen.PlaceTile(x, floorY, 21, true, false, -1, style);
			if (!Main.tile[x, floorY].active() || Main.tile[x, floorY].type != 21)
			{
				return false;
			}
			Main.chest[index] = new Chest();
			Main.chest[index].x = x;
			Main.chest[index].y = floorY - 1;
			Main.chest[index].item[0] = contain;
			return true;
		}

		public static void makeTemple(int x, int y)
		{
			Rectangle[] array = new Rectangle[40];
			// Integer division happens before the cast, so num is a whole multiple of 4200 tiles;
			// a world narrower than 4200 gives 0 and the room count range collapses to Next(0, 0),
			// which returns 0 rooms.
			float num = (float)(Main.maxTilesX / 4200);
			// Room count scales with world width; with num = 2 this draws 20 to 31 rooms, and
			// array holds at most 40, so num above 2 can overrun it.
			int num2 = WorldGen.genRand.Next((int)(num * 10f), (int)(num * 16f));
			int num3 = 1;
			if (WorldGen.genRand.Next(2) == 0)
			{
				num3 = -1;
			}
			int num4 = num3;
			int num5 = x;
			int num6 = y;
			int num7 = x;
			int num8 = y;
			// num9 is how many rooms are laid sideways before the chain steps down once; it grows
			// by one after each downward step, so horizontal runs get longer with depth.
			int num9 = WorldGen.genRand.Next(1, 3);
			int num10 = 0;
			for (int i = 0; i < num2; i++)
			{
				num10++;
				int num11 = num3;
				int num12 = num7;
				int num13 = num8;
				bool flag = true;
				int num14 = 0;
				int num15 = 0;
				// Negative offset lets a new room overlap its predecessor's edge; it creeps toward
				// zero while placement keeps failing, pushing rooms further apart.
				int num16 = -10;
				Rectangle rectangle = new Rectangle(num12 - num14 / 2, num13 - num15 / 2, num14, num15);
				// Retries until the candidate room intersects none of the rooms already placed;
				// each retry rerolls size and offset from the same anchor num7, num8.
				while (flag)
				{
					num12 = num7;
					num13 = num8;
					num14 = WorldGen.genRand.Next(25, 50);
					num15 = WorldGen.genRand.Next(20, 35);
					if (num15 > num14)
					{
						num15 = num14;
					}
					// The last room is the large altar chamber: about 75 to 88 wide and 50 to 55
					// tall after scaling, and shifted further down.
					if (i == num2 - 1)
					{
						num14 = WorldGen.genRand.Next(50, 60);
						num15 = WorldGen.genRand.Next(40, 45);
						if (num15 > num14)
						{
							num15 = num14;
						}
						num14 = (int)((float)num14 * 1.5f);
						num15 = (int)((float)num15 * 1.25f);
						num13 += WorldGen.genRand.Next(5, 10);
					}
					// A downward step places the room below the previous one and reverses the
					// horizontal direction, giving a zigzag descent.
					if (num10 > num9)
					{
						num13 += WorldGen.genRand.Next(num15 + 1, num15 + 3) + num16;
						num12 += WorldGen.genRand.Next(-5, 6);
						num11 = num3 * -1;
					}
					else
					{
						num12 += (WorldGen.genRand.Next(num14 + 1, num14 + 3) + num16) * num11;
						num13 += WorldGen.genRand.Next(-5, 6);
					}
					flag = false;
					rectangle = new Rectangle(num12 - num14 / 2, num13 - num15 / 2, num14, num15);
					for (int j = 0; j < i; j++)
					{
						if (rectangle.Intersects(array[j]))
						{
							flag = true;
						}
						// One chance in a hundred per comparison to loosen the overlap offset, so
						// an unplaceable room eventually drifts clear instead of looping forever.
						if (WorldGen.genRand.Next(100) == 0)
						{
							num16++;
						}
					}
				}
				if (num10 > num9)
				{
					num9++;
					num10 = 1;
				}
				array[i] = rectangle;
				num3 = num11;
				num7 = num12;
				num8 = num13;
			}
			// Joins the left and right edge columns of every room pair by sweeping a vertical span
			// of brick from one edge toward the other, filling the hull between rooms with solid
			// temple brick before hollowing.
			for (int k = 0; k < num2; k++)
			{
				for (int l = 0; l < 2; l++)
				{
					for (int m = 0; m < num2; m++)
					{
						for (int n = 0; n < 2; n++)
						{
							int num17 = array[k].X;
							if (l == 1)
							{
								num17 += array[k].Width - 1;
							}
							int num18 = array[k].Y;
							int num19 = num18 + array[k].Height;
							int num20 = array[m].X;
							if (n == 1)
							{
								num20 += array[m].Width - 1;
							}
							int num21 = array[m].Y;
							int num22 = num21 + array[m].Height;
							// Each step moves x, top and bottom one tile toward the target, so the
							// sweep ends only when all three match; the brick column covers top up
							// to but not including bottom.
							while (num17 != num20 || num18 != num21 || num19 != num22)
							{
								if (num17 < num20)
								{
									num17++;
								}
								if (num17 > num20)
								{
									num17--;
								}
								if (num18 < num21)
								{
									num18++;
								}
								if (num18 > num21)
								{
									num18--;
								}
								if (num19 < num22)
								{
									num19++;
								}
								if (num19 > num22)
								{
									num19--;
								}
								int num23 = num17;
								for (int num24 = num18; num24 < num19; num24++)
								{
									Main.tile[num23, num24].active(true);
									Main.tile[num23, num24].type = 226;
									Main.tile[num23, num24].liquid = 0;
									Main.tile[num23, num24].slope(0);
									Main.tile[num23, num24].halfBrick(false);
								}
							}
						}
					}
				}
			}
			for (int num25 = 0; num25 < num2; num25++)
			{
				// Next(1) always returns 0, so every room is carved.
				if (WorldGen.genRand.Next(1) == 0)
				{
					for (int num26 = array[num25].X; num26 < array[num25].X + array[num25].Width; num26++)
					{
						for (int num27 = array[num25].Y; num27 < array[num25].Y + array[num25].Height; num27++)
						{
							Main.tile[num26, num27].active(true);
							Main.tile[num26, num27].type = 226;
							Main.tile[num26, num27].liquid = 0;
							Main.tile[num26, num27].slope(0);
							Main.tile[num26, num27].halfBrick(false);
						}
					}
					int num28 = array[num25].X;
					int num29 = num28 + array[num25].Width;
					int num30 = array[num25].Y;
					int num31 = num30 + array[num25].Height;
					// Inset margins of 3 to 7 tiles leave a solid brick shell around each hollow.
					num28 += WorldGen.genRand.Next(3, 8);
					num29 -= WorldGen.genRand.Next(3, 8);
					num30 += WorldGen.genRand.Next(3, 8);
					num31 -= WorldGen.genRand.Next(3, 8);
					int num32 = num28;
					int num33 = num29;
					int num34 = num30;
					int num35 = num31;
					int num36 = (num28 + num29) / 2;
					int num37 = (num30 + num31) / 2;
					// The hollow bounds random-walk by -1..1 per tile and are clamped between the
					// inset edge and the room centre, giving ragged but never fully closed rooms;
					// a second pass in reverse order roughens the other side.
					for (int num38 = num28; num38 < num29; num38++)
					{
						for (int num39 = num30; num39 < num31; num39++)
						{
							if (WorldGen.genRand.Next(20) == 0)
							{
								num34 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num35 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num32 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num33 += WorldGen.genRand.Next(-1, 2);
							}
							if (num32 < num28)
							{
								num32 = num28;
							}
							if (num33 > num29)
							{
								num33 = num29;
							}
							if (num34 < num30)
							{
								num34 = num30;
							}
							if (num35 > num31)
							{
								num35 = num31;
							}
							if (num32 > num36)
							{
								num32 = num36;
							}
							if (num33 < num36)
							{
								num33 = num36;
							}
							if (num34 > num37)
							{
								num34 = num37;
							}
							if (num35 < num37)
							{
								num35 = num37;
							}
							// The bottom bound is inclusive while the right bound is exclusive.
							if (num38 >= num32 && num38 < num33 && num39 >= num34 && num39 <= num35)
							{
								Main.tile[num38, num39].active(false);
								Main.tile[num38, num39].wall = 87;
							}
						}
					}
					for (int num40 = num31; num40 > num30; num40--)
					{
						for (int num41 = num29; num41 > num28; num41--)
						{
							if (WorldGen.genRand.Next(20) == 0)
							{
								num34 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num35 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num32 += WorldGen.genRand.Next(-1, 2);
							}
							if (WorldGen.genRand.Next(20) == 0)
							{
								num33 += WorldGen.genRand.Next(-1, 2);
							}
							if (num32 < num28)
							{
								num32 = num28;
							}
							if (num33 > num29)
							{
								num33 = num29;
							}
							if (num34 < num30)
							{
								num34 = num30;
							}
							if (num35 > num31)
							{
								num35 = num31;
							}
							if (num32 > num36)
							{
								num32 = num36;
							}
							if (num33 < num36)
							{
								num33 = num36;
							}
							if (num34 > num37)
							{
								num34 = num37;
							}
							if (num35 < num37)
							{
								num35 = num37;
							}
							if (num41 >= num32 && num41 < num33 && num40 >= num34 && num40 <= num35)
							{
								Main.tile[num41, num40].active(false);
								Main.tile[num41, num40].wall = 87;
							}
						}
					}
				}
			}
			Vector2 vector = new Vector2((float)num5, (float)num6);
			// Each room interior shrunk by 8 on all sides gives a target point; templePather is
			// called repeatedly until the path reaches it, then a connecting point toward the next
			// room is reached the same way.
			for (int num42 = 0; num42 < num2; num42++)
			{
				Rectangle rectangle2 = array[num42];
				rectangle2.X += 8;
				rectangle2.Y += 8;
				rectangle2.Width -= 16;
				rectangle2.Height -= 16;
				bool flag2 = true;
				while (flag2)
				{
					int num43 = WorldGen.genRand.Next(rectangle2.X, rectangle2.X + rectangle2.Width);
					int num44 = WorldGen.genRand.Next(rectangle2.Y, rectangle2.Y + rectangle2.Height);
					vector = WorldGen.templePather(vector, num43, num44);
					if (vector.X == (float)num43 && vector.Y == (float)num44)
					{
						flag2 = false;
					}
				}
				if (num42 < num2 - 1)
				{
					if (WorldGen.genRand.Next(3) != 0)
					{
						int num45 = num42 + 1;
						// If the next room lies wholly below, the tunnel aims near its top on the
						// far side; otherwise it aims between the two centres, near the next
						// room's lower part.
						if (array[num45].Y >= array[num42].Y + array[num42].Height)
						{
							rectangle2.X = array[num45].X;
							if (array[num45].X < array[num42].X)
							{
								rectangle2.X += (int)((float)array[num45].Width * 0.2f);
							}
							else
							{
								rectangle2.X += (int)((float)array[num45].Width * 0.8f);
							}
							rectangle2.Y = array[num45].Y;
						}
						else
						{
							rectangle2.X = (array[num42].X + array[num42].Width / 2 + (array[num45].X + array[num45].Width / 2)) / 2;
							rectangle2.Y = (int)((float)array[num45].Y + (float)array[num45].Height * 0.8f);
						}
						int num46 = rectangle2.X;
						int num47 = rectangle2.Y;
						bool flag3 = true;
						while (flag3)
						{
							int num48 = WorldGen.genRand.Next(num46 - 6, num46 + 7);
							int num49 = WorldGen.genRand.Next(num47 - 6, num47 + 7);
							vector = WorldGen.templePather(vector, num48, num49);
							if (vector.X == (float)num48 && vector.Y == (float)num49)
							{
								flag3 = false;
							}
						}
					}
					else
					{
						int num50 = num42 + 1;
						int num51 = (array[num42].X + array[num42].Width / 2 + (array[num50].X + array[num50].Width / 2)) / 2;
						int num52 = (array[num42].Y + array[num42].Height / 2 + (array[num50].Y + array[num50].Height / 2)) / 2;
						bool flag4 = true;
						while (flag4)
						{
							int num53 = WorldGen.genRand.Next(num51 - 6, num51 + 7);
							int num54 = WorldGen.genRand.Next(num52 - 6, num52 + 7);
							vector = WorldGen.templePather(vector, num53, num54);
							if (vector.X == (float)num53 && vector.Y == (float)num54)
							{
								flag4 = false;
							}
						}
					}
				}
			}
			// Bounding box starts inverted (min at far edge, max at 20) so the loop can only
			// tighten it; it is then padded by 10 tiles.
			int num55 = Main.maxTilesX - 20;
			int num56 = 20;
			int num57 = Main.maxTilesY - 20;
			int num58 = 20;
			for (int num59 = 0; num59 < num2; num59++)
			{
				if (array[num59].X < num55)
				{
					num55 = array[num59].X;
				}
				if (array[num59].X + array[num59].Width > num56)
				{
					num56 = array[num59].X + array[num59].Width;
				}
				if (array[num59].Y < num57)
				{
					num57 = array[num59].Y;
				}
				if (array[num59].Y + array[num59].Height > num58)
				{
					num58 = array[num59].Y + array[num59].Height;
				}
			}
			num55 -= 10;
			num56 += 10;
			num57 -= 10;
			num58 += 10;
			// outerTempled runs in several sweep orders so its effect spreads from every
			// direction.
			for (int num60 = num55; num60 < num56; num60++)
			{
				for (int num61 = num57; num61 < num58; num61++)
				{
					WorldGen.outerTempled(num60, num61);
				}
			}
			for (int num62 = num56; num62 >= num55; num62--)
			{
				for (int num63 = num57; num63 < num58; num63++)
				{
					WorldGen.outerTempled(num62, num63);
				}
			}
			for (int num64 = num57; num64 < num58; num64++)
			{
				for (int num65 = num55; num65 < num56; num65++)
				{
					WorldGen.outerTempled(num65, num64);
				}
			}
			for (int num66 = num58; num66 >= num57; num66--)
			{
				for (int num67 = num55; num67 < num56; num67++)
				{
					WorldGen.outerTempled(num67, num66);
				}
			}
			// The entrance tunnel runs opposite the first room's direction, rising one tile every
			// 9 to 13 steps, and keeps going while the column still touches temple wall or brick;
			// it turns brick into hollow as it goes.
			num3 = -num4;
			Vector2 vector2 = new Vector2((float)num5, (float)num6);
			int num68 = WorldGen.genRand.Next(2, 5);
			bool flag5 = true;
			int num69 = 0;
			int num70 = WorldGen.genRand.Next(9, 14);
			while (flag5)
			{
				num69++;
				if (num69 >= num70)
				{
					num69 = 0;
					vector2.Y -= 1f;
				}
				vector2.X += (float)num3;
				int num71 = (int)vector2.X;
				flag5 = false;
				for (int num72 = (int)vector2.Y - num68; num72 < (int)vector2.Y + num68; num72++)
				{
					if (Main.tile[num71, num72].wall == 87 || (Main.tile[num71, num72].active() && Main.tile[num71, num72].type == 226))
					{
						flag5 = true;
					}
					if (Main.tile[num71, num72].active() && Main.tile[num71, num72].type == 226)
					{
						Main.tile[num71, num72].active(false);
						Main.tile[num71, num72].wall = 87;
					}
				}
			}
			// Drops from the start point to the first solid tile, then backs up 4 so the door sits
			// with clearance above the floor.
			int num73 = num5;
			int num74 = num6;
			while (!Main.tile[num73, num74].active())
			{
				num74++;
			}
			num74 -= 4;
			int num75 = num74;
			while ((Main.tile[num73, num75].active() && Main.tile[num73, num75].type == 226) || Main.tile[num73, num75].wall == 87)
			{
				num75--;
			}
			num75 += 2;
			for (int num76 = num73 - 1; num76 <= num73 + 1; num76++)
			{
				for (int num77 = num75; num77 <= num74; num77++)
				{
					Main.tile[num76, num77].active(true);
					Main.tile[num76, num77].type = 226;
					Main.tile[num76, num77].liquid = 0;
					Main.tile[num76, num77].slope(0);
					Main.tile[num76, num77].halfBrick(false);
				}
			}
			// Carves a 9-wide, 4-tall opening, then a 3-wide brick column 14 tall, then reopens a
			// 3-tall gap in it; PlaceTile then puts the door into that gap.
			for (int num78 = num73 - 4; num78 <= num73 + 4; num78++)
			{
				for (int num79 = num74 - 1; num79 < num74 + 3; num79++)
				{
					Main.tile[num78, num79].active(false);
					Main.tile[num78, num79].wall = 87;
				}
			}
			for (int num80 = num73 - 1; num80 <= num73 + 1; num80++)
			{
				for (int num81 = num74 - 5; num81 <= num74 + 8; num81++)
				{
					Main.tile[num80, num81].active(true);
					Main.tile[num80, num81].type = 226;
					Main.tile[num80, num81].liquid = 0;
					Main.tile[num80, num81].slope(0);
					Main.tile[num80, num81].halfBrick(false);
				}
			}
			for (int num82 = num73 - 1; num82 <= num73 + 1; num82++)
			{
				for (int num83 = num74; num83 < num74 + 3; num83++)
				{
					Main.tile[num82, num83].active(false);
					Main.tile[num82, num83].wall = 87;
				}
			}
			WorldGen.PlaceTile(num73, num74, 10, true, false, -1, 11);
			for (int num84 = num55; num84 < num56; num84++)
			{
				for (int num85 = num57; num85 < num58; num85++)
				{
					WorldGen.templeCleaner(num84, num85);
				}
			}
			for (int num86 = num58; num86 >= num57; num86--)
			{
				for (int num87 = num56; num87 >= num55; num87--)
				{
					WorldGen.templeCleaner(num87, num86);
				}
			}
			// Any tile whose full 3x3 neighbourhood is temple brick or temple wall gets the temple
			// wall, so no background gaps remain behind the brick.
			for (int num88 = num55; num88 < num56; num88++)
			{
				for (int num89 = num57; num89 < num58; num89++)
				{
					bool flag6 = true;
					for (int num90 = num88 - 1; num90 <= num88 + 1; num90++)
					{
						for (int num91 = num89 - 1; num91 <= num89 + 1; num91++)
						{
							if ((!Main.tile[num90, num91].active() || Main.tile[num90, num91].type != 226) && Main.tile[num90, num91].wall != 87)
							{
								flag6 = false;
								break;
							}
						}
					}
					if (flag6)
					{
						Main.tile[num88, num89].wall = 87;
					}
				}
			}
			int num92 = 0;
			// Up to 1000 random tries to place the altar in the last room; after that it is forced
			// near the room centre on a 3-tile brick base and its 3x2 frames are written directly.
			while (true)
			{
				num92++;
				Rectangle lastRect = array[num2 - 1];
				int num93 = lastRect.X + WorldGen.genRand.Next(lastRect.Width);
				int num94 = lastRect.Y + WorldGen.genRand.Next(lastRect.Height);
				WorldGen.PlaceTile(num93, num94, 237, false, false, -1, 0);
				if (Main.tile[num93, num94].type != 237)
				{
					if (num92 < 1000)
					{
						continue;
					}
					num94 = (int)((float)lastRect.Y + (float)lastRect.Height / 2f);
					num93 = lastRect.X + lastRect.Width / 2;
					num93 += WorldGen.genRand.Next(-10, 11);
					num94 += WorldGen.genRand.Next(-10, 11);
					// Walks down until a solid tile is found to rest the forced altar on.
					while (!Main.tile[num93, num94].active())
					{
						num94++;
					}
					Main.tile[num93 - 1, num94].active(true);
					Main.tile[num93 - 1, num94].slope(0);
					Main.tile[num93 - 1, num94].halfBrick(false);
					Main.tile[num93 - 1, num94].type = 226;
					Main.tile[num93, num94].active(true);
					Main.tile[num93, num94].slope(0);
					Main.tile[num93, num94].halfBrick(false);
					Main.tile[num93, num94].type = 226;
					Main.tile[num93 + 1, num94].active(true);
					Main.tile[num93 + 1, num94].slope(0);
					Main.tile[num93 + 1, num94].halfBrick(false);
					Main.tile[num93 + 1, num94].type = 226;
					num94 -= 2;
					num93--;
					for (int num105 = 0; num105 <= 2; num105++)
					{
						for (int num106 = 0; num106 <= 1; num106++)
						{
							x = num93 + num105;
							y = num94 + num106;
							Main.tile[x, y].active(true);
							Main.tile[x, y].type = 237;
							Main.tile[x, y].frameX = (short)(num105 * 18);
							Main.tile[x, y].frameY = (short)(num106 * 18);
						}
					}
				}
				break;
			}
			// Spike-trap count is about 1.1 per room, varied by up to 25 percent.
			float num95 = (float)num2 * 1.1f;
			num95 *= 1f + (float)WorldGen.genRand.Next(-25, 26) * 0.01f;
			int num96 = 0;
			while (num95 > 0f)
			{
				num96++;
				int num97 = WorldGen.genRand.Next(num2);
				int num98 = WorldGen.genRand.Next(array[num97].X, array[num97].X + array[num97].Width);
				int num99 = WorldGen.genRand.Next(array[num97].Y, array[num97].Y + array[num97].Height);
				if (Main.tile[num98, num99].wall == 87 && !Main.tile[num98, num99].active())
				{
					bool flag11 = false;
					if (WorldGen.genRand.Next(2) == 0)
					{
						int num100 = 1;
						if (WorldGen.genRand.Next(2) == 0)
						{
							num100 = -1;
						}
						// Moves from an empty temple tile to the nearest solid floor or ceiling,
						// then steps back one to the open side.
						while (!Main.tile[num98, num99].active())
						{
							num99 += num100;
						}
						num99 -= num100;
						int num101 = WorldGen.genRand.Next(2);
						int num102 = WorldGen.genRand.Next(3, 10);
						bool flag12 = true;
						// Skips the spot if any door (type 10) lies within the square, so doorways
						// stay free of spikes.
						for (int j = num98 - num102; j < num98 + num102; j++)
						{
							for (int k = num99 - num102; k < num99 + num102; k++)
							{
								if (Main.tile[j, k].active() && Main.tile[j, k].type == 10)
								{
									flag12 = false;
									break;
								}
							}
						}
						if (flag12)
						{
							for (int n = num98 - num102; n < num98 + num102; n++)
							{
								for (int num103 = num99 - num102; num103 < num99 + num102; num103++)
								{
									// Converts exposed brick facing the open side into spikes, and
									// also alternates one neighbour above or below (or left or
									// right) into spikes.
									if (WorldGen.SolidTile(n, num103) && Main.tile[n, num103].type != 232 && !WorldGen.SolidTile(n, num103 - num100))
									{
										Main.tile[n, num103].type = 232;
										flag11 = true;
										if (num101 == 0)
										{
											Main.tile[n, num103 - 1].type = 232;
											Main.tile[n, num103 - 1].active(true);
										}
										else
										{
											Main.tile[n, num103 + 1].type = 232;
											Main.tile[n, num103 + 1].active(true);
										}
										num101++;
										if (num101 > 1)
										{
											num101 = 0;
										}
									}
								}
							}
						}
						if (flag11)
						{
							num96 = 0;
							num95 -= 1f;
						}
					}
					else
					{
						int num104 = 1;
						if (WorldGen.genRand.Next(2) == 0)
						{
							num104 = -1;
						}
						while (!Main.tile[num98, num99].active())
						{
							num98 += num104;
						}
						num98 -= num104;
						int num107 = WorldGen.genRand.Next(2);
						int num108 = WorldGen.genRand.Next(3, 10);
						bool flag13 = true;
						for (int num109 = num98 - num108; num109 < num98 + num108; num109++)
						{
							for (int num110 = num99 - num108; num110 < num99 + num108; num110++)
							{
								if (Main.tile[num109, num110].active() && Main.tile[num109, num110].type == 10)
								{
									flag13 = false;
									break;
								}
							}
						}
						if (flag13)
						{
							for (int num111 = num98 - num108; num111 < num98 + num108; num111++)
							{
								for (int num112 = num99 - num108; num112 < num99 + num108; num112++)
								{
									if (WorldGen.SolidTile(num111, num112) && Main.tile[num111, num112].type != 232 && !WorldGen.SolidTile(num111 - num104, num112))
									{
										Main.tile[num111, num112].type = 232;
										flag11 = true;
										if (num107 == 0)
										{
											Main.tile[num111 - 1, num112].type = 232;
											Main.tile[num111 - 1, num112].active(true);
										}
										else
										{
											Main.tile[num111 + 1, num112].type = 232;
											Main.tile[num111 + 1, num112].active(true);
										}
										num107++;
										if (num107 > 1)
										{
											num107 = 0;
										}
									}
								}
							}
						}
						if (flag11)
						{
							num96 = 0;
							num95 -= 1f;
						}
					}
				}
				// After 1000 failed tries in a row one trap is dropped from the budget so the loop
				// always ends.
				if (num96 > 1000)
				{
					num96 = 0;
					num95 -= 1f;
				}
			}
			WorldGen.tLeft = num55;
			WorldGen.tRight = num56;
			WorldGen.tTop = num57;
			WorldGen.tBottom = num58;
			WorldGen.tRooms = num2;
		}
		/// <summary>
		/// Second pass over the bounds saved by makeTemple; it relies on tLeft, tRight, tTop,
		/// tBottom and tRooms being set first.
		/// </summary>
		public static void templePart2()
		{
			int num = WorldGen.tLeft;
			int num2 = WorldGen.tRight;
			int num3 = WorldGen.tTop;
			int num4 = WorldGen.tBottom;
			int num5 = WorldGen.tRooms;
			float num6 = (float)num5 * 1.9f;
			num6 *= 1f + (float)WorldGen.genRand.Next(-15, 16) * 0.01f;
			int num7 = 0;
			while (num6 > 0f)
			{
				int num8 = WorldGen.genRand.Next(num, num2);
				int num9 = WorldGen.genRand.Next(num3, num4);
				if (Main.tile[num8, num9].wall == 87 && !Main.tile[num8, num9].active())
				{
					if (WorldGen.mayanTrap(num8, num9))
					{
						num6 -= 1f;
						num7 = 0;
					}
					else
					{
						num7++;
					}
				}
				else
				{
					num7++;
				}
				// After 100 consecutive misses one trap is dropped from the budget, so the loop is
				// bounded.
				if (num7 > 100)
				{
					num7 = 0;
					num6 -= 1f;
				}
			}
			// Spikes are made non-solid while chests and furniture are placed and restored to
			// solid at the end.
			Main.tileSolid[232] = false;
			float num10 = (float)num5 * 0.35f;
			num10 *= 1f + (float)WorldGen.genRand.Next(-15, 16) * 0.01f;
			int num11 = 1293;
			num7 = 0;
			while (num10 > 0f)
			{
				int num12 = WorldGen.genRand.Next(num, num2);
				int num13 = WorldGen.genRand.Next(num3, num4);
				if (Main.tile[num12, num13].wall == 87 && !Main.tile[num12, num13].active() && WorldGen.AddBuriedChest(num12, num13, num11, true, 16))
				{
					num10 -= 1f;
					num7 = 0;
				}
				num7++;
				// Chest placement gives up after 10000 consecutive tries with no success.
				if (num7 > 10000)
				{
					break;
				}
			}
			num6 = (float)num5 * 1.25f;
			num6 *= 1f + (float)WorldGen.genRand.Next(-25, 36) * 0.01f;
			num7 = 0;
			while (num6 > 0f)
			{
				num7++;
				int num14 = WorldGen.genRand.Next(num, num2);
				int num15 = WorldGen.genRand.Next(num3, num4);
				if (Main.tile[num14, num15].wall == 87 && !Main.tile[num14, num15].active())
				{
					int num16 = num14;
					int num17 = num15;
					while (!Main.tile[num16, num17].active())
					{
						num17++;
						// Stops the downward search at the temple bottom; a spot with no floor
						// within bounds is skipped.
						if (num17 > num4)
						{
							break;
						}
					}
					num17--;
					if (num17 <= num4)
					{
						WorldGen.PlaceTile(num16, num17, 105, true, false, -1, WorldGen.genRand.Next(43, 46));
						if (Main.tile[num16, num17].type == 105)
						{
							num6 -= 1f;
						}
					}
				}
				if (num7 > 10000)
				{
					break;
				}
			}
			num6 = (float)num5 * 1.35f;
			num6 *= 1f + (float)WorldGen.genRand.Next(-15, 26) * 0.01f;
			num7 = 0;
			while (num6 > 0f)
			{
				num7++;
				int num18 = WorldGen.genRand.Next(num, num2);
				int num19 = WorldGen.genRand.Next(num3, num4);
				if (Main.tile[num18, num19].wall == 87 && !Main.tile[num18, num19].active())
				{
					int num20 = num18;
					int num21 = num19;
					while (!Main.tile[num20, num21].active())
					{
						num21++;
						if (num21 > num4)
						{
							break;
						}
					}
					num21--;
					if (num21 <= num4)
					{
						int num22 = WorldGen.genRand.Next(3);
						if (num22 == 0)
						{
							WorldGen.PlaceTile(num20, num21, 18, true, false, -1, 10);
							if (Main.tile[num20, num21].type == 18)
							{
								num6 -= 1f;
							}
						}
						else
						{
							if (num22 == 1)
							{
								WorldGen.PlaceTile(num20, num21, 14, true, false, -1, 9);
								if (Main.tile[num20, num21].type == 14)
								{
									num6 -= 1f;
								}
							}
							else
							{
								if (num22 == 2)
								{
									WorldGen.PlaceTile(num20, num21, 15, true, false, -1, 12);
									if (Main.tile[num20, num21].type == 15)
									{
										num6 -= 1f;
									}
								}
							}
						}
					}
				}
				if (num7 > 10000)
				{
					break;
				}
			}
			Main.tileSolid[232] = true;
		}
		/// <summary>
		/// Recursive flood fill that repaints open, walled tiles with the given wall, stopping at
		/// solid tiles, empty wall and tiles already painted.
		/// </summary>
		public static void dWallOut(int x, int y, int wall)
		{
			if (!WorldGen.SolidTile(x, y) && (int)Main.tile[x, y].wall != wall && Main.tile[x, y].wall > 0)
			{
				WorldGen.dWallCount++;
				// After 1000 painted tiles the fill stops and marks the run broken, which bounds
				// the recursion depth.
				if (WorldGen.dWallCount > 1000)
				{
					Main.tile[x, y].wall = 17;
					WorldGen.dWallBroke = true;
					return;
				}
				Main.tile[x, y].wall = (byte)wall;
				if ((int)Main.tile[x - 1, y].wall != wall)
				{
					WorldGen.dWallOut(x - 1, y, wall);
				}
				if ((int)Main.tile[x + 1, y].wall != wall)
				{
					WorldGen.dWallOut(x + 1, y, wall);
				}
				if ((int)Main.tile[x, y - 1].wall != wall)
				{
					WorldGen.dWallOut(x, y - 1, wall);
				}
				if ((int)Main.tile[x, y + 1].wall != wall)
				{
					WorldGen.dWallOut(x, y + 1, wall);
					return;
				}
			}
			else
			{
				// Solid tiles at the fill border get the wall too, but the fill does not spread
				// through them.
				if (Main.tile[x, y].active())
				{
					Main.tile[x, y].wall = (byte)wall;
				}
			}
		}
		/// <summary>
		/// True if any active tile lies in the 8x6 area around x, y.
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
		public static bool nearPicture2(int x, int y)
		{
			// Walls 7, 8 and 9 use a 31x21 search area; other walls use 17x11, checking for tile
			// types 240, 241 and 242.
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
