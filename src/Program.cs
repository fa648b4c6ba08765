/*
 * Runs the game once and disposes it when Run returns.
 */
namespace Terraria
{
    public static class Program
    {
        public static void Main()
        {
            using (var main = new Main()) main.Run();
        }
    }
}
