using Microsoft.Xna.Framework;

namespace Terraria
{
    public class NPC
    {
        public bool active;
        public int type;
        // In pixels: a tile is 16 pixels.
        public Vector2 position;
        public bool homeless = true;
        public int homeTileX;
        public int homeTileY;

        /// <summary>
        /// Makes the first inactive slot from Start an NPC of that type at that pixel position and
        /// returns its index; when every slot is taken it returns the spare last slot.
        /// </summary>
        public static int NewNPC(int X, int Y, int Type, int Start = 0)
        {
            for (int i = Start; i < Main.maxNPCs; i++)
            {
                if (!Main.npc[i].active)
                {
                    Main.npc[i] = new NPC();
                    Main.npc[i].active = true;
                    Main.npc[i].type = Type;
                    Main.npc[i].position = new Vector2(X, Y);
                    return i;
                }
            }
            return Main.maxNPCs;
        }
    }
}
