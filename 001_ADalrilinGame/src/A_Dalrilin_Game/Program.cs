/*
 * Creates the game, runs its loop until exit, then disposes it.
 */
namespace A_Dalrilin_Game
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
