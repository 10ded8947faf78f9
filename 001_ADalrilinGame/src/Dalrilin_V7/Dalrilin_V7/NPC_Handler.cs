using Microsoft.Xna.Framework.Graphics;

namespace A_Dalrilin_Game
{
    static class NPC_Handler
    {
        public static void Initialize(GraphicsDevice device) { }
        public static void Update() { }
        public static void Draw() { }
    }
}
