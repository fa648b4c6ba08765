/*
 * Prerenders layers into offscreen render targets: RenderBackground fills the back-water and
 * background targets, and DrawToMap paints changed map cells into a grid of map textures.
 * DrawToMap does nothing unless checkMap reports every texture available. It then scans the
 * mapMinX..mapMaxX by mapMinY..mapMaxY window, merging runs of matching changed cells into
 * rectangles, and then drains the Map.updateTile queue. It overwrites mapMinY and mapMaxY with its
 * pass bounds and resets the loadMap flags only when a call finishes within the update budget.
 */
using System.IO.Compression;
using System.Net.Sockets;
using Microsoft.Win32;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Media;
namespace Terraria
{
	public partial class Main : Game
    {
		#region RenderBackground(),DrawToMap() methods

		protected void RenderBackground() // draws the background walls and backgrounds
		{
			// Direct-to-screen drawing leaves the render targets unused, so nothing is
			// prerendered.
			if (Main.drawToScreen)
			{
				return;
			}
			// drawWaters errors are swallowed, leaving the cleared transparent target in place.
			GraphicsDevice.SetRenderTarget(this.backWaterTarget);
			GraphicsDevice.Clear(new Color(0, 0, 0, 0));
			spriteBatch.Begin();
			try
			{
				drawWaters(true);
			}
			catch
			{
			}
			spriteBatch.End();
			GraphicsDevice.SetRenderTarget(null);

			GraphicsDevice.SetRenderTarget(this.backgroundTarget);
			GraphicsDevice.Clear(new Color(0, 0, 0, 0));
			spriteBatch.Begin();
			// ignoreErrors decides whether background exceptions are suppressed or propagate to
			// the caller.
			if (ignoreErrors)
			{
				try
				{
					DrawBackground();
				}
				catch
				{
				}
			}
			else
			{
				DrawBackground();
			}
			spriteBatch.End();
			GraphicsDevice.SetRenderTarget(null);
		}
		/// <summary>
		/// Draws to the map
		/// </summary>
		protected void DrawToMap()
		{
			if (!mapEnabled)
			{
				return;
			}
			// The loops use <= so a partial last texture is covered, e.g. maxTilesX 8400 with
			// textureMax 2000 gives xTargets 4 and indices 0..4.
			int xTargets = maxTilesX / textureMax;
			int yTargets = maxTilesY / textureMax;
			for (int i = 0; i <= xTargets; i++)
			{
				for (int j = 0; j <= yTargets; j++)
				{
					if (!checkMap(i, j))
						return;
				}
			}
			if (clearMap)
			{
				for (int i = 0; i <= xTargets; i++)
				{
					for (int j = 0; j <= yTargets; j++)
					{
						GraphicsDevice.SetRenderTarget(mapTarget[i, j]);
						GraphicsDevice.Clear(new Color(0, 0, 0, 0));
						GraphicsDevice.SetRenderTarget(null);
					}
				}
				clearMap = false;
			}
			int lastMapX = -1;
			int lastMapY = -1;
			bool drawing = false;
			int updates = 0;
			mapUnfinished = false;
			int firstPassMinY = mapMinY;
			int secondPassMinY = mapMinY;
			int firstPassMaxY = mapMaxY;
			int secondPassMaxY = mapMaxY;
			int passes = 1;
			// A window crossing a texture row is split at textureMax, e.g. with textureMax 2000,
			// min 1900 and max 2100 become passes 1900..2000 and 2000..2100.
			if (mapMinY / textureMax != mapMaxY / textureMax)
			{
				firstPassMaxY = textureMax;
				secondPassMinY = textureMax;
				passes = 2;
			}
			for (int pass = 0; pass < passes; pass++)
			{
				if (pass == 0)
				{
					mapMinY = firstPassMinY;
					mapMaxY = firstPassMaxY;
				}
				else if (pass == 1)
				{
					mapMinY = secondPassMinY;
					mapMaxY = secondPassMaxY;
				}
				for (int i = mapMinX; i < mapMaxX; i++)
				{
					for (int j = mapMinY; j < mapMaxY; j++)
					{
						if (map[i, j] != null && map[i, j].changed())
						{
							updates++;
							// Cells past the budget keep their changed flag and set mapUnfinished,
							// so a later call draws them; the count rises once per drawn run, not
							// per cell.
							if (updates >= maxMapUpdates)
							{
								mapUnfinished = true;
							}
							else
							{
								if (loadMap)
								{
                                    loadMapLastX = i;
								}
								map[i, j].changed(false);
								int x = i / textureMax;
								int y = j / textureMax;
								// A spriteBatch must end before the render target changes, so
								// targets switch only when a cell lies in another texture.
								if (x != lastMapX || y != lastMapY)
								{
									lastMapX = x;
									lastMapY = y;
									if (drawing)
									{
										spriteBatch.End();
										GraphicsDevice.SetRenderTarget(null);
									}
									drawing = true;
									GraphicsDevice.SetRenderTarget(mapTarget[x, y]);
									spriteBatch.Begin();
								}
								int localX = i - x * textureMax;
								int localY = j - y * textureMax;
								Color newColor = map[i, j].getColor(j);
								int width = 1;
								int height = 1;
								// The vertical run stops at a texture boundary; advancing j makes
								// the outer loop skip the merged cells.
								for (int k = j + 1;
									 (k < mapMaxY) && (map[i, k] != null) && (map[i, k].changed()) &&
									 (map[i, j].isTheSameAs(map[i, k], j, k)) && k/textureMax == y; k++)
								{
									map[i, k].changed(false);
									height++;
									j++;
								}
								// Horizontal merging happens only without a vertical run, and
								// clearing those flags stops later columns redrawing them.
								if (height == 1)
								{
									for (int k = i + 1;
										 (k < mapMaxX) && (map[k, j] != null) && (map[k, j].changed()) &&
										 (map[i, j].isTheSameAs(map[k, j], j, j)) && k/textureMax == x; k++)
									{
										map[k, j].changed(false);
										width++;
									}
								}
								spriteBatch.Draw(magicPixel, new Vector2(localX, localY), new Rectangle(0, 0, width, height),
												 newColor, 0, new Vector2(), 1, SpriteEffects.None, 0f);
							}
						}
					}
				}
			}
			// Queued single tiles are drawn one pixel each, outside the update budget, and the
			// queue is then emptied.
			for (int m = 0; m < Map.numUpdateTile; m++)
			{
				int tileX = Map.updateTileX[m];
				int tileY = Map.updateTileY[m];
				if (map[tileX, tileY] != null && map[tileX, tileY].changed())
				{
					map[tileX, tileY].changed(false);
					int x = tileX / textureMax;
					int y = tileY / textureMax;
					if (x != lastMapX || y != lastMapY)
					{
						lastMapX = x;
						lastMapY = y;
						if (drawing)
						{
							spriteBatch.End();
							GraphicsDevice.SetRenderTarget(null);
						}
						drawing = true;
						GraphicsDevice.SetRenderTarget(mapTarget[x, y]);
						spriteBatch.Begin();
					}
					int localX = tileX - x * textureMax;
					int localY = tileY - y * textureMax;
					Color newColor = map[tileX, tileY].getColor(tileY);
					spriteBatch.Draw(magicPixel, new Vector2(localX, localY), new Rectangle(0, 0, 1, 1),
									 newColor, 0, new Vector2(), 1, SpriteEffects.None, 0f);
				}
			}
			Map.numUpdateTile = 0;
			if (drawing)
			{
				spriteBatch.End();
				GraphicsDevice.SetRenderTarget(null);
			}
			Main.mapReady = true;
			// Loading state resets only when every change in the window fit the budget.
			if (!Main.mapUnfinished)
			{
				Main.loadMapLastX = 0;
				Main.loadMap = false;
				Main.loadMapLock = false;
			}
		}
		#endregion
	}
}
