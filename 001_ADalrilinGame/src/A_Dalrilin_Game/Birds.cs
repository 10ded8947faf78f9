/*
 * Animates five birds flying circles around the midpoint of the level grid. Initialize must run
 * after the grid has loaded, because it reads the first and last tile positions. It must also run
 * before Draw, which uses the loaded model. Update stores the camera view and advances each bird's
 * angle once per call, and Draw rebuilds each bird's world matrix from that angle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// A few birds circling over the middle of the level, drawn with the model's BasicEffect.
    /// </summary>
    static class Birds
    {
        const int Count = 5;
        static Model model;
        static Texture2D texture;
        static Matrix view = Matrix.Identity;
        static Matrix projection;
        static Vector3 center;
        static float[] angle = new float[Count];
        static float[] radius = new float[Count];
        static float[] height = new float[Count];
        static float[] speed = new float[Count];

        public static void Initialize(ContentManager content, Matrix Projection)
        {
            model = content.Load<Model>("Birds/Models/bird");
            texture = content.Load<Texture2D>("Birds/Textures/bird_d");
            projection = Projection;
            Vector3 first = Grid.getTilePosition(0);
            Vector3 last = Grid.getTilePosition(Grid.getNumberTiles() - 1);
            center = (first + last) / 2;
            // The distance between the corner tiles sets the circle size, with a floor of 400.
            // With corners 1000 apart, the radii fall between 100 and 300.
            float size = Math.Max(Vector3.Distance(first, last), 400);
            Random random = new Random();
            for (int i = 0; i < Count; i++)
            {
                // Starting angles are spread evenly, 72 degrees apart for five birds.
                angle[i] = MathHelper.TwoPi * i / Count;
                radius[i] = size * (0.1f + 0.2f * (float)random.NextDouble());
                height[i] = 40 + 24 * (float)random.NextDouble();
                // Even-numbered birds turn one way and odd ones the other, at 0.004 to 0.007
                // radians per Update call, so the speed follows the frame rate.
                speed[i] = (i % 2 == 0 ? 1 : -1) * (0.004f + 0.003f * (float)random.NextDouble());
            }
        }
        public static void Update(Matrix View)
        {
            view = View;
            for (int i = 0; i < Count; i++)
            {
                angle[i] += speed[i];
            }
        }
        public static void Draw()
        {
            for (int i = 0; i < Count; i++)
            {
                // Height bobs by up to 2 units, five times per lap.
                Vector3 position = center + new Vector3((float)Math.Cos(angle[i]) * radius[i], height[i] + (float)Math.Sin(angle[i] * 5) * 2f, (float)Math.Sin(angle[i]) * radius[i]);
                // fly along the circle (the model faces -Z), banked into the turn
                float heading = -angle[i] + (speed[i] > 0 ? MathHelper.Pi : 0);
                // The bank is applied about the model's own axis first, then the heading turn,
                // then the move to the position. The bank sign follows the turning direction.
                Matrix world = Matrix.CreateRotationZ(speed[i] > 0 ? 0.3f : -0.3f) * Matrix.CreateRotationY(heading) * Matrix.CreateTranslation(position);
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // All five birds share the same mesh effects, so the settings are written
                        // again for every bird.
                        effect.EnableDefaultLighting();
                        effect.TextureEnabled = true;
                        effect.Texture = texture;
                        effect.World = world;
                        effect.View = view;
                        effect.Projection = projection;
                    }
                    mesh.Draw();
                }
            }
        }
        public static void setProjection(ref Matrix Projection)
        {
            projection = Projection;
        }
    }
}
