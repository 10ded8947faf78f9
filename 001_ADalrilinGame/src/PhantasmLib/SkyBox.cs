using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class SkyBox
    {
        public static void StaticInit(ContentManager content, GraphicsDevice device, ref Matrix projection) { }
        public static void LoadTetuture(string name) { }
        public static void setProjection(ref Matrix projection) { }
        public static void Update(Vector3 position) { }
        public static void Draw(Matrix view) { }
    }
}
