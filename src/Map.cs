namespace Terraria
{
    /// <summary>
    /// Cells queued one by one for Main.DrawToMap, which draws and then empties the queue.
    /// </summary>
    public class Map
    {
        public static int maxUpdateTile = 1000;
        public static int numUpdateTile;
        public static int[] updateTileX = new int[maxUpdateTile];
        public static int[] updateTileY = new int[maxUpdateTile];
    }
}
