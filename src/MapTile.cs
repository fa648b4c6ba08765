/*
 * Takes a snapshot of one world tile's type, wall, liquid amount and active and lava flags, and
 * turns it into one map colour. Colours come from two static 256-entry tables, which the static
 * constructor fills once: every entry starts at a grey default, and then a few tile and wall types
 * get their own colour. A new MapTile starts marked as changed, and changed(bool) sets or clears
 * that mark. getColor picks a colour by priority. isTheSameAs compares two cells only by the
 * colour they produce.
 */
using Microsoft.Xna.Framework;

namespace Terraria
{
    /// <summary>
    /// A cell of Main.map: what a tile looked like when it was put on the map.
    /// </summary>
    public class MapTile
    {
        /// <summary>
        /// Indexed by the byte type or wall, so 256 entries cover every value those fields can
        /// hold.
        /// </summary>
        public static Color[] tileColor = new Color[256];
        public static Color[] wallColor = new Color[256];
        public static Color waterColor = new Color(40, 90, 255);
        public static Color lavaColor = new Color(255, 80, 0);
        public static Color skyColor = new Color(120, 170, 255);
        public static Color undergroundColor = new Color(40, 30, 25);

        private byte type;
        private byte wall;
        private byte liquid;
        private bool active;
        private bool lava;
        private bool isChanged;

        static MapTile()
        {
            for (int i = 0; i < 256; i++)
            {
                tileColor[i] = new Color(150, 150, 150);
                wallColor[i] = new Color(70, 70, 70);
            }
            // These run after the default loop, so they override it. If groundType or
            // dungeonBrickType equals one of the literal indices below, the later literal line
            // wins.
            tileColor[WorldGen.groundType] = new Color(128, 128, 128);
            tileColor[WorldGen.dungeonBrickType] = new Color(80, 90, 170);
            tileColor[10] = new Color(120, 80, 40);
            tileColor[14] = new Color(170, 120, 70);
            tileColor[15] = new Color(160, 110, 60);
            tileColor[18] = new Color(180, 130, 80);
            tileColor[19] = new Color(190, 150, 90);
            tileColor[21] = new Color(230, 180, 40);
            tileColor[105] = new Color(200, 200, 210);
            tileColor[135] = new Color(230, 60, 60);
            tileColor[137] = new Color(220, 120, 30);
            tileColor[226] = new Color(160, 90, 30);
            tileColor[232] = new Color(240, 240, 240);
            tileColor[237] = new Color(250, 220, 90);
            wallColor[7] = new Color(40, 45, 90);
            wallColor[8] = new Color(40, 80, 50);
            wallColor[9] = new Color(90, 40, 60);
            wallColor[17] = new Color(60, 60, 100);
            wallColor[87] = new Color(90, 50, 20);
        }

        public MapTile(Tile tile)
        {
            type = tile.type;
            wall = tile.wall;
            liquid = tile.liquid;
            active = tile.active();
            lava = tile.lava();
            // A fresh cell counts as changed until changed(false) is called on it.
            isChanged = true;
        }

        public bool changed()
        {
            return isChanged;
        }

        public void changed(bool changed)
        {
            isChanged = changed;
        }

        /// <summary>
        /// The colour of the tile, else of its liquid, else of its wall, else of the sky above the
        /// surface or the dark underground below it; y is the cell's row.
        /// </summary>
        public Color getColor(int y)
        {
            // An active tile wins even when it also holds liquid: a tile with liquid 255 and
            // active true still returns tileColor[type].
            if (active)
            {
                return tileColor[type];
            }
            if (liquid > 0)
            {
                return lava ? lavaColor : waterColor;
            }
            if (wall > 0)
            {
                return wallColor[wall];
            }
            // The row decides cells with no tile, liquid or wall. If worldSurface were 300, row
            // 299 would get skyColor and row 300 would get undergroundColor.
            return y < Main.worldSurface ? skyColor : undergroundColor;
        }

        public bool isTheSameAs(MapTile other, int y, int otherY)
        {
            // Different contents can compare equal. For example, two tile types both left at the
            // grey default give the same colour.
            return getColor(y) == other.getColor(otherY);
        }
    }
}
