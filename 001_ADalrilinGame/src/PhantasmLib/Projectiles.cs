/*
 * Loads projectile kinds once and serves their damage and speed by index. It also draws any kind
 * with one shared cannonball model, scaled and tinted for that kind. StaticInit must run before
 * any getter or Draw call. StaticUpdate stores the camera matrices that Draw uses, so it should be
 * called each frame before drawing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // projectile kinds from Content/Projectiles/Projectiles.txt, one a line "name damage speed scale r g b"
    public static class Projectiles
    {
        /// <summary>
        /// One parsed line of the file; color holds 0–1 channels, not the 0–255 values written in
        /// the file.
        /// </summary>
        class Kind
        {
            public string name;
            public float damage;
            public float speed;
            public float scale;
            public Vector3 color;
        }

        /// <summary>
        /// A kind's index is its position among the accepted lines only, so skipped lines do not
        /// use up an index.
        /// </summary>
        static List<Kind> kinds = new List<Kind>();
        static GraphicsDevice device;
        static Model model;
        static Texture2D texture;
        static Matrix VIEW = Matrix.Identity;
        static Matrix PROJECTION = Matrix.Identity;

        public static void StaticInit(GraphicsDevice graphicsDevice, ContentManager content)
        {
            device = graphicsDevice;
            model = content.Load<Model>("Projectiles/Models/cannonball");
            texture = content.Load<Texture2D>("Projectiles/Textures/cannonball_d");
            // Cleared first so that calling StaticInit again does not append the kinds a second
            // time.
            kinds.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine("Content", "Projectiles", "Projectiles.txt")))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than seven fields, or starting with #, are skipped; any fields
                // after the seventh are ignored. A bad number throws FormatException.
                if (parts.Length < 7 || parts[0].StartsWith("#"))
                {
                    continue;
                }
                Kind kind = new Kind();
                kind.name = parts[0];
                kind.damage = float.Parse(parts[1], CultureInfo.InvariantCulture);
                kind.speed = float.Parse(parts[2], CultureInfo.InvariantCulture);
                kind.scale = float.Parse(parts[3], CultureInfo.InvariantCulture);
                // The file gives 0–255 channels; dividing by 255 gives the 0–1 range DiffuseColor
                // expects, e.g. "255 128 0" becomes (1, about 0.502, 0).
                kind.color = new Vector3(float.Parse(parts[4], CultureInfo.InvariantCulture), float.Parse(parts[5], CultureInfo.InvariantCulture), float.Parse(parts[6], CultureInfo.InvariantCulture)) / 255f;
                kinds.Add(kind);
            }
        }

        /// <summary>
        /// The matrices are copied into the fields, so later changes to the caller's variables show
        /// up only after the next call.
        /// </summary>
        public static void StaticUpdate(ref Matrix view, ref Matrix projection)
        {
            VIEW = view;
            PROJECTION = projection;
        }

        static Kind getKind(int index)
        {
            // An index outside the list throws ArgumentOutOfRangeException.
            return kinds[index];
        }

        internal static float getDamage(int index)
        {
            return getKind(index).damage;
        }

        internal static float getSpeed(int index)
        {
            return getKind(index).speed;
        }

        internal static void Draw(int index, Vector3 position)
        {
            // model is still null only before StaticInit has run, and Draw then draws nothing.
            if (model == null)
            {
                return;
            }
            Kind kind = getKind(index);
            // The states are set on every call because other drawing, such as SkyBox, turns depth
            // testing and culling off.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            // Scaling comes before the translation, so the model is sized about its own origin and
            // then moved to position.
            Matrix world = Matrix.CreateScale(kind.scale) * Matrix.CreateTranslation(position);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = world;
                    effect.View = VIEW;
                    effect.Projection = PROJECTION;
                    effect.TextureEnabled = true;
                    effect.Texture = texture;
                    // The kind's colour multiplies the texture, tinting the one shared cannonball
                    // texture per kind.
                    effect.DiffuseColor = kind.color;
                    effect.LightingEnabled = true;
                    effect.AmbientLightColor = Graphics_Settings.Ambient;
                    effect.DirectionalLight0.Enabled = true;
                    effect.DirectionalLight0.Direction = Graphics_Settings.LightDir;
                    effect.DirectionalLight0.DiffuseColor = Graphics_Settings.LightColor;
                }
                mesh.Draw();
            }
        }
    }
}
