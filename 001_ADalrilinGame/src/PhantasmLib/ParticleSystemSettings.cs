using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class ParticleSystemSettings
    {
        public static void StaticInit(GraphicsDevice device) { }
    }
}
