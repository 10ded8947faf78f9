using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class Asset_Handler
    {
        public static Effect cartoonEffect;
        static ContentManager content;
        static GraphicsDevice device;
        static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public static void StaticInit(GraphicsDevice graphicsDevice, ContentManager contentManager, bool b)
        {
            device = graphicsDevice;
            content = contentManager;
        }
        public static void LoadGameAssets() { }
        public static Texture2D getTextureFromFilePath(string path)
        {
            string name = path.Replace('\\', '/');
            if (name.StartsWith("./"))
            {
                name = name.Substring(2);
            }
            if (name.StartsWith("Content/"))
            {
                name = name.Substring(8);
            }
            if (name.EndsWith(".xnb"))
            {
                name = name.Substring(0, name.Length - 4);
            }
            Texture2D texture;
            if (!textures.TryGetValue(name, out texture))
            {
                texture = content.Load<Texture2D>(name);
                textures[name] = texture;
            }
            return texture;
        }
        public static int getProjectileArrayIndex(string name) { return 0; }
        public static int getParticleIndexFromName(string name) { return 0; }
    }
}
