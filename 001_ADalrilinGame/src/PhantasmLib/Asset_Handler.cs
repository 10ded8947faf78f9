using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class Asset_Handler
    {
        public static Effect cartoonEffect;
        static ContentManager content;
        static GraphicsDevice device;

        public static void StaticInit(GraphicsDevice graphicsDevice, ContentManager contentManager, bool b)
        {
            device = graphicsDevice;
            content = contentManager;
        }
        /// <summary>
        /// Makes the shared cartoon effect (needed before NPC_Character.StaticInit).
        /// </summary>
        public static void LoadGameAssets()
        {
            cartoonEffect = CartoonEffect.Create(device);
        }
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
            return content.Load<Texture2D>(name);
        }
        // the projectile registry: "cannon_1".."cannon_17" at indices 0..16; other names (a saved "cannon_0") give cannon_1's
        public static int getProjectileArrayIndex(string name)
        {
            for (int i = 0; i < 17; i++)
            {
                if (name == "cannon_" + (i + 1))
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// Index of a named particle effect in the ParticleSystemSettings table, -1 if there is none.
        /// </summary>
        public static int getParticleIndexFromName(string name)
        {
            return ParticleSystemSettings.IndexOf(name);
        }
    }
}
