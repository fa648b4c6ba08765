/*
 * Holds one world cell. Type, wall, liquid and frame are public fields. The flags are private and
 * are reached through methods: a no-argument overload reads a flag and a one-argument overload
 * writes it. slope and halfBrick have only writers.
 */
namespace Terraria
{
    /// <summary>
    /// One cell of the world, Main.tile.
    /// </summary>
    public class Tile
    {
        public byte type;
        public byte wall;
        public byte liquid;
        public short frameX;
        public short frameY;
        private bool isActive;
        private bool isLava;
        /// <summary>
        /// Written only through slope(byte); nothing here reads it back.
        /// </summary>
        private byte slopeShape;
        private bool isHalfBrick;
        private bool hasWire;

        public bool active()
        {
            return isActive;
        }

        public void active(bool active)
        {
            isActive = active;
        }

        public bool lava()
        {
            return isLava;
        }

        public void lava(bool lava)
        {
            isLava = lava;
        }

        public void slope(byte slope)
        {
            slopeShape = slope;
        }

        public void halfBrick(bool halfBrick)
        {
            isHalfBrick = halfBrick;
        }

        public bool wire()
        {
            return hasWire;
        }

        public void wire(bool wire)
        {
            hasWire = wire;
        }
    }
}
