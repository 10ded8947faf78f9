/*
 * Each instance keeps the live particles of one definition from ParticleSystemSettings, chosen by
 * its list index. The static frame counter, advanced by SetCamera, lets every instance age and
 * draw its particles at most once per frame. SetCamera therefore has to run once each frame before
 * updates and draws. Draw builds camera-facing quads on the CPU and renders them through one
 * BasicEffect shared by all systems, which StaticInitialize sets up.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // the particles of one ParticleSystemSettings effect; a one-shot's Update is true once its burst has died.
    // Update may emit at several places a frame: particles age once a frame (SetCamera)
    public class ParticleSystem
    {
        struct Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public float Age;
        }

        public static Matrix View = Matrix.Identity;       // this frame's camera (SetCamera), also read by NPC_Handler
        public static Matrix Projection = Matrix.Identity;
        static GraphicsDevice device;
        static BasicEffect effect;
        static Random random = new Random();
        /// <summary>
        /// This counter is compared with agedFrame and drawnFrame. Only SetCamera advances it.
        /// </summary>
        static int frame;

        ParticleSystemSettings.Definition definition;
        List<Particle> particles = new List<Particle>();
        bool burstStarted;
        /// <summary>
        /// This starts at -1 so that the first Update in any frame does the aging.
        /// </summary>
        int agedFrame = -1;
        int drawnFrame = -1;

        public static void StaticInitialize(ContentManager content, GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            effect = new BasicEffect(device);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
            effect.Texture = content.Load<Texture2D>("Particles/particle");
        }
        public static void SetCamera(Matrix view, Matrix projection)
        {
            View = view;
            Projection = projection;
            frame++;
        }
        public ParticleSystem(int definitionIndex)
        {
            definition = ParticleSystemSettings.Definitions[definitionIndex];
        }
        public bool Update(float elapsed, Vector3 position)
        {
            if (agedFrame != frame)
            {
                agedFrame = frame;
                // The loop runs backwards so that RemoveAt does not shift an unvisited particle
                // into the current index.
                for (int i = particles.Count - 1; i >= 0; i--)
                {
                    Particle p = particles[i];
                    p.Age += elapsed;
                    p.Position += p.Velocity * elapsed;
                    // With a Life of 2, a particle aged 1.9 reaches 2.1 after 0.2 seconds and is
                    // removed.
                    if (p.Age >= definition.Life)
                    {
                        particles.RemoveAt(i);
                    }
                    else
                    {
                        // Particle is a struct, so the changed copy must be written back into the
                        // list.
                        particles[i] = p;
                    }
                }
            }
            if (definition.Burst > 0)
            {
                if (!burstStarted)
                {
                    // The whole burst is emitted on the first call. Later calls return true once
                    // every particle has died, and burstStarted is reset so the next call emits
                    // again.
                    burstStarted = true;
                    Emit(position, definition.Burst);
                    return false;
                }
                if (particles.Count == 0)
                {
                    burstStarted = false;
                    return true;
                }
                return false;
            }
            // rounded at random, so that each of several positions of a frame gets its share
            Emit(position, (int)(definition.Rate * elapsed + random.NextDouble()));
            return false;
        }
        void Emit(Vector3 position, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Particle p = new Particle();
                double angle = random.NextDouble() * MathHelper.TwoPi;
                float speed = definition.Spread * (float)random.NextDouble();
                // The horizontal direction is a random angle in the XZ plane with a speed from 0
                // to Spread. The upward speed is Rise times a factor from 0.5 to 1.5.
                p.Velocity = new Vector3((float)Math.Cos(angle) * speed, definition.Rise * (0.5f + (float)random.NextDouble()), (float)Math.Sin(angle) * speed);
                p.Position = position;
                particles.Add(p);
            }
        }
        public void Draw()
        {
            if (drawnFrame == frame || particles.Count == 0)
            {
                return;
            }
            drawnFrame = frame;
            // The inverse view is the camera's world matrix, and its Right and Up vectors make
            // each quad face the camera.
            Matrix camera = Matrix.Invert(View);
            VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[particles.Count * 4];
            short[] indices = new short[particles.Count * 6];
            for (int i = 0; i < particles.Count; i++)
            {
                // Particles are removed at Life, so t stays below 1 here.
                float t = particles[i].Age / definition.Life;
                // The size is halved to give the half-width: StartSize 2 and EndSize 0 at t 0.5
                // give a half-width of 0.5.
                float size = MathHelper.Lerp(definition.StartSize, definition.EndSize, t) * 0.5f;
                Vector3 right = camera.Right * size;
                Vector3 up = camera.Up * size;
                // The colour fades toward black, which adds nothing under additive blending, so
                // particles vanish as they age.
                Color color = definition.Color * (1 - t);
                Vector3 c = particles[i].Position;
                vertices[i * 4] = new VertexPositionColorTexture(c - right + up, color, new Vector2(0, 0));
                vertices[i * 4 + 1] = new VertexPositionColorTexture(c + right + up, color, new Vector2(1, 0));
                vertices[i * 4 + 2] = new VertexPositionColorTexture(c + right - up, color, new Vector2(1, 1));
                vertices[i * 4 + 3] = new VertexPositionColorTexture(c - right - up, color, new Vector2(0, 1));
                // Each quad takes two triangles, corners 0-1-2 and 0-2-3.
                indices[i * 6] = (short)(i * 4);
                indices[i * 6 + 1] = (short)(i * 4 + 1);
                indices[i * 6 + 2] = (short)(i * 4 + 2);
                indices[i * 6 + 3] = (short)(i * 4);
                indices[i * 6 + 4] = (short)(i * 4 + 2);
                indices[i * 6 + 5] = (short)(i * 4 + 3);
            }
            effect.View = View;
            effect.Projection = Projection;
            device.BlendState = BlendState.Additive;
            // DepthRead lets terrain hide particles, but particles write no depth, so they never
            // hide one another.
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length, indices, 0, particles.Count * 2);
            // The states are put back to the usual opaque settings for whatever draws next.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
        }
    }
}
