using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace A_Dalrilin_Game
{
    static class Birds
    {
        public static void Initialize(ContentManager content, Matrix projection) { }
        public static void Update(Matrix view) { }
        public static void Draw() { }
        public static void setProjection(ref Matrix projection) { }
    }
}
