using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public class ParticleSystem
    {
        public static void StaticInitialize(ContentManager content, GraphicsDevice device) { }
        public static void SetCamera(Matrix view, Matrix projection) { }
        public ParticleSystem(int definition) { }
        public bool Update(float elapsed, Vector3 position) { return true; }
        public void Draw() { }
    }
}
