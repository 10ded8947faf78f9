using System.Collections.Generic;
using System.Linq;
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
        // the projectile registry: "cannon_1".."cannon_17" at indices 0..16
        static string[] projectileNames = Enumerable.Range(1, 17).Select(i => "cannon_" + i).ToArray();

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
            Texture2D texture;
            if (!textures.TryGetValue(name, out texture))
            {
                texture = content.Load<Texture2D>(name);
                textures[name] = texture;
            }
            return texture;
        }
        /// <summary>
        /// Index of a projectile by name; names outside the registry (a saved "cannon_0") give cannon_1's.
        /// </summary>
        public static int getProjectileArrayIndex(string name)
        {
            int index = System.Array.IndexOf(projectileNames, name);
            return index < 0 ? 0 : index;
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
