/*
 * Eases the current wind toward a target wind every call and, outside netMode 1, random-walks a
 * pending wind value and cloud count that become the new targets when a countdown expires. The
 * rest is lazy texture loading: each loader keeps a bool array beside its texture array, so an
 * index is fetched from the content manager once and later calls do nothing. Asset names are built
 * as "Images", the platform directory separator, a prefix and the index.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Terraria
{	
	/// <include file='Main.xml' path='Class[@Name="Main"]/Summary/*' />
	/// <include file='Main.xml' path='Class[@Name="Main"]/Behavior/*' />
	public partial class Main : Game
	{
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="UpdateWeather(System.UInt64)"]/Summary/*' />
		public void UpdateWeather()
		{
			// cloudLimit is reset to 200 on each call, so the quarter and half thresholds below
			// are 50 and 100.
			cloudLimit = 200;
			// Steps windSpeed toward windSpeedSet by 0.001 per unit of dayRate and clamps it so it
			// never overshoots. For example, a speed of 0.1, a target of 0.1005 and a dayRate of 1
			// give 0.101, which is clamped to 0.1005.
			if (windSpeed < windSpeedSet)
			{
				windSpeed += 0.001f * dayRate;
				if (windSpeed > windSpeedSet)
				{
					windSpeed = windSpeedSet;
				}
			}
			else if (windSpeed > windSpeedSet)
			{
				windSpeed -= 0.001f * dayRate;
				if (windSpeed < windSpeedSet)
				{
					windSpeed = windSpeedSet;
				}
			}
			// When netMode is 1, only the easing above runs, and the targets stay as they are.
			if (netMode == 1)
			{
				return;
			}
			// The random weather runs when netMode is 2, or in any other mode once gameMenu is
			// false.
			if (netMode == 2 || !gameMenu)
			{
				// windSpeedSpeed acts as an acceleration. It moves by -0.001 to 0.001 each call,
				// and at night by up to another 0.002, then it is clamped to ±0.002.
				windSpeedSpeed += rand.Next(-10, 11) * 0.0001f;
				if (!dayTime)
				{
					windSpeedSpeed += rand.Next(-10, 11) * 0.0002f;
				}
				if (windSpeedSpeed < -0.002)
				{
					windSpeedSpeed = -0.002f;
				}
				if (windSpeedSpeed > 0.002)
				{
					windSpeedSpeed = 0.002f;
				}
				windSpeedTemp += windSpeedSpeed;
				// Rain triples the drift added to windSpeedTemp for this call.
				if (raining)
				{
					windSpeedTemp += windSpeedSpeed * 2f;
				}
				// The wind bound grows with cloudAlpha: it is 0.3 when cloudAlpha is 0 and 0.8
				// when it is 1.
				float maxWind = 0.3f + 0.5f * cloudAlpha;
				if (windSpeedTemp < -maxWind)
				{
					windSpeedTemp = -maxWind;
				}
				if (windSpeedTemp > maxWind)
				{
					windSpeedTemp = maxWind;
				}
				// Cloud count drift: background clouds raise it and their absence lowers it, and
				// cloudAlpha raises it. The strongest cloudAlpha push only applies below 100, and
				// a 1% chance each way pulls the count toward 50.
				if (rand.Next(60) == 0)
				{
					numCloudsTemp += rand.Next(-1, 2);
				}
				if (rand.Next(1000) < 50f * cloudBGAlpha)
				{
					numCloudsTemp++;
				}
				if (rand.Next(1000) < 25f * (1f - cloudBGAlpha))
				{
					numCloudsTemp--;
				}
				if (rand.Next(1000) < 200f * cloudAlpha && numCloudsTemp < cloudLimit / 2)
				{
					numCloudsTemp++;
				}
				if (rand.Next(1000) < 50f * cloudAlpha)
				{
					numCloudsTemp++;
				}
				if (numCloudsTemp > cloudLimit / 4 && rand.Next(100) == 0)
				{
					numCloudsTemp -= rand.Next(1, 3);
				}
				if (numCloudsTemp < cloudLimit / 4 && rand.Next(100) == 0)
				{
					numCloudsTemp += rand.Next(1, 3);
				}
				// With no background clouds and a cloudAlpha of zero, the count is capped at 100.
				// After that it is clamped to the range 0 to 200.
				if (cloudBGActive <= 0f && numCloudsTemp > cloudLimit / 2 && cloudAlpha == 0f)
				{
					numCloudsTemp = cloudLimit / 2;
				}
				if (numCloudsTemp < 0)
				{
					numCloudsTemp = 0;
				}
				if (numCloudsTemp > cloudLimit)
				{
					numCloudsTemp = cloudLimit;
				}
				// The counter counts down by dayRate. At zero, the pending values are committed as
				// numClouds and windSpeedSet, and a new interval from 3600 to 17999 is drawn,
				// since the upper bound of Next is exclusive.
				weatherCounter -= dayRate;
				if (weatherCounter <= 0)
				{
					numClouds = numCloudsTemp;
					windSpeedSet = windSpeedTemp;
					weatherCounter = rand.Next(3600, 18000);
					// Only netMode 2 sends message 7 after a commit.
					if (netMode == 2)
					{
						NetMessage.SendData(7, -1, -1, "", 0, 0f, 0f, 0f, 0);
					}
				}
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadBackground(System.Int32)"]/Summary/*' />
		protected void LoadBackground(int i)
		{
			// A negative index is ignored without any error. Width and height are cached from the
			// texture once it loads.
			if (i >= 0 && !backgroundLoaded[i])
			{
				backgroundTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Background_" + i);
				backgroundWidth[i] = backgroundTexture[i].Width;
				backgroundHeight[i] = backgroundTexture[i].Height;
				backgroundLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadNPC(System.Int32)"]/Summary/*' />
		protected void LoadNPC(int i)
		{
			// Unlike the other loaders, this one reloads when the slot is null even if its flag is
			// already set.
			if (!NPCLoaded[i] || npcTexture[i] == null)
			{
				npcTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "NPC_" + i);
				NPCLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadProjectile(System.Int32)"]/Summary/*' />
		protected void LoadProjectile(int i)
		{
			if (!projectileLoaded[i])
			{
				projectileTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Projectile_" + i);
				projectileLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadGore(System.Int32)"]/Summary/*' />
		protected void LoadGore(int i)
		{
			if (!goreLoaded[i])
			{
				goreTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Gore_" + i);
				goreLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadWall(System.Int32)"]/Summary/*' />
		protected void LoadWall(int i)
		{
			if (!wallLoaded[i])
			{
				wallTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Wall_" + i);
				wallLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadTiles(System.Int32)"]/Summary/*' />
		protected void LoadTiles(int i)
		{
			if (!tileSetsLoaded[i])
			{
				tileTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Tiles_" + i);
				tileSetsLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadItemFlames(System.Int32)"]/Summary/*' />
		protected void LoadItemFlames(int i)
		{
			if (!itemFlameLoaded[i])
			{
				// A failed load is swallowed, but the flag is still set afterwards, so a missing
				// flame asset is never retried and its slot keeps its old value.
				try
				{
					itemFlameTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "ItemFlame_" + i);
				}
				catch
				{
					
				}
				itemFlameLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadWings(System.Int32)"]/Summary/*' />
		protected void LoadWings(int i)
		{
			if (!wingsLoaded[i])
			{
				wingsTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Wings_" + i);
				wingsLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadHair(System.Int32)"]/Summary/*' />
		protected void LoadHair(int i)
		{
			if (!hairLoaded[i])
			{
                // Hair asset names start at 1 while array indices start at 0, so index 0 loads
                // Player_Hair_1 and Player_HairAlt_1.
                playerHairTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Player_Hair_" + (i + 1));
                playerHairAltTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Player_HairAlt_" + (i + 1));
				hairLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadArmorHead(System.Int32)"]/Summary/*' />
		protected void LoadArmorHead(int i)
		{
			if (!armorHeadLoaded[i])
			{
				armorHeadTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Armor_Head_" + i);
				armorHeadLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadArmorBody(System.Int32)"]/Summary/*' />
		protected void LoadArmorBody(int i)
		{
			if (!armorBodyLoaded[i])
			{
                // The three textures share one flag. If any of these loads throws, the flag stays
                // false, and the next call loads all three again.
                femaleBodyTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Female_Body_" + i);
				armorBodyTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Armor_Body_" + i);
				armorArmTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Armor_Arm_" + i);
				armorBodyLoaded[i] = true;
			}
		}
		
		/// <include file='Main.xml' path='Class[@Name="Main"]/Method[@Name="LoadArmorLegs(System.Int32)"]/Summary/*' />
		protected void LoadArmorLegs(int i)
		{
			if (!armorLegsLoaded[i])
			{
				armorLegTexture[i] = Content.Load<Texture2D>("Images" + Path.DirectorySeparatorChar + "Armor_Legs_" + i);
				armorLegsLoaded[i] = true;
			}
		}
	}
}
