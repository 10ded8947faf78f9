/*
 * Draws a large textured cube around a moving centre. StaticInit builds the 36 vertices of a cube
 * spanning -1 to 1 and stores the device and projection. LoadTetuture picks the texture, which
 * needs StaticInit to have run first for the ContentManager. Update moves the centre, and Draw
 * scales the cube by Size around that centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    /// <summary>
    /// A textured cube (Skybox/&lt;texture&gt;) kept centred on the player, drawn behind everything.
    /// </summary>
    public static class SkyBox
    {
        /// <summary>
        /// Half the edge length in world units: each face ends up 1000 units from the centre, so
        /// the cube is 2000 units wide.
        /// </summary>
        const float Size = 1000f;
        static ContentManager content;
        static GraphicsDevice device;
        static BasicEffect effect;
        static Texture2D texture;
        static Matrix PROJECTION;
        static Vector3 centre;
        static VertexPositionTexture[] cube;

        public static void StaticInit(ContentManager contentManager, GraphicsDevice graphicsDevice, ref Matrix projection)
        {
            content = contentManager;
            device = graphicsDevice;
            PROJECTION = projection;
            effect = new BasicEffect(device);
            cube = new VertexPositionTexture[36];
            // One face per axis direction, each built from two triangles: corners
            // (-1,-1),(1,-1),(1,1) and (-1,-1),(1,1),(-1,1).
            Vector3[] normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
            Vector2[] corners = { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
            int i = 0;
            foreach (Vector3 normal in normals)
            {
                // Rotating the normal's components gives an axis at right angles to it, and the
                // cross product gives the third. For UnitX, u is (0,0,1) and v is (0,-1,0), so
                // corner (-1,-1) lands at (1,1,-1).
                Vector3 u = new Vector3(normal.Y, normal.Z, normal.X);
                Vector3 v = Vector3.Cross(normal, u);
                foreach (Vector2 corner in corners)
                {
                    // Texture v is flipped so corner.Y = 1 maps to the texture's top row, e.g.
                    // corner (-1,-1) gets (0,1). Every face shows the whole texture.
                    cube[i++] = new VertexPositionTexture(normal + corner.X * u + corner.Y * v, new Vector2((corner.X + 1) / 2, (1 - corner.Y) / 2));
                }
            }
        }

        public static void LoadTetuture(string name)
        {
            texture = content.Load<Texture2D>("Skybox/" + name);
        }

        public static void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
        }

        public static void Update(Vector3 position)
        {
            centre = position;
        }

        public static void Draw(Matrix view)
        {
            device.BlendState = BlendState.Opaque;
            // Depth is neither tested nor written, so geometry drawn afterwards always covers the
            // sky.
            device.DepthStencilState = DepthStencilState.None;
            // Culling is off because the camera sits inside the cube and sees the back of every
            // face.
            device.RasterizerState = RasterizerState.CullNone;
            effect.World = Matrix.CreateScale(Size) * Matrix.CreateTranslation(centre);
            effect.View = view;
            effect.Projection = PROJECTION;
            effect.TextureEnabled = true;
            effect.Texture = texture;
            effect.LightingEnabled = false;
            effect.CurrentTechnique.Passes[0].Apply();
            // 12 triangles: two for each of the six faces.
            device.DrawUserPrimitives(PrimitiveType.TriangleList, cube, 0, 12);
            // Only the depth state is restored; the blend and rasterizer states stay as set above.
            device.DepthStencilState = DepthStencilState.Default;
        }
    }
}
