namespace Terraria
{
    public class Chest
    {
        public static int maxItems = 40;
        // The chest's top-left tile.
        public int x;
        public int y;
        // The types of the items in it.
        public int[] item = new int[maxItems];
    }
}
