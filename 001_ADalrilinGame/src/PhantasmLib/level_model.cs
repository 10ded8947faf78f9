using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class level_model
    {
        public static void staticInit(GraphicsDevice device, ref Matrix projection) { }
        public static void update(Matrix view, float totalSeconds) { }
        public static void setProjection(ref Matrix projection) { }
    }
}
