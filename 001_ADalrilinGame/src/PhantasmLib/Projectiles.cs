using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class Projectiles
    {
        public static void StaticInit(GraphicsDevice device, ContentManager content) { }
        public static void StaticUpdate(ref Matrix view, ref Matrix projection) { }
    }
}
