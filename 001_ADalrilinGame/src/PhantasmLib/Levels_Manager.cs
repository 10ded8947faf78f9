/*
 * The level name picked by setLevelbyName decides which terrain asset loadModels reads through
 * Robot_Handler.content. loadModels copies the terrain's vertices and 32-bit indices into
 * write-only GPU buffers and creates the lighting effect once. draw renders those buffers with
 * level_model's camera matrices and Graphics_Settings' lights, and it draws nothing until
 * loadModels has run. Calling loadModels again disposes the previous buffers before it replaces
 * them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TerrainPipline;

namespace PhantasmLib
{
    // loads and draws the current level's terrain (Levels/Terrain_N) with its red-channel texture
    public class Levels_Manager
    {
        public int currentLevel;
        string name = "Terrain_1";
        VertexBuffer vertices;
        IndexBuffer indices;
        Texture2D texture;
        BasicEffect effect;

        public Levels_Manager() { }

        public void setLevelbyName(string levelName)
        {
            name = levelName;
            // The level number is the text after the last underscore, minus one, so it is
            // zero-based: "Terrain_3" gives 3 - 1 = 2. A name with no underscore is parsed whole,
            // because LastIndexOf returns -1. A name whose tail is not an integer throws
            // FormatException.
            currentLevel = int.Parse(levelName.Substring(levelName.LastIndexOf('_') + 1)) - 1;
        }

        public void loadModels()
        {
            GraphicsDevice device = level_model.device;
            terrainOutput terrain = Robot_Handler.content.Load<terrainOutput>("Levels/" + name);
            texture = Robot_Handler.content.Load<Texture2D>("Levels/Textures/" + terrain.Texture_Red);
            // Reloading for another level releases the old GPU buffers first, so switching levels
            // does not keep every previous terrain alive on the device.
            if (vertices != null)
            {
                vertices.Dispose();
            }
            if (indices != null)
            {
                indices.Dispose();
            }
            vertices = new VertexBuffer(device, VertexMultitextured.VertexDeclaration, terrain.vertices.Length, BufferUsage.WriteOnly);
            vertices.SetData(terrain.vertices);
            indices = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, terrain.terrainIndices.Length, BufferUsage.WriteOnly);
            indices.SetData(terrain.terrainIndices);
            // The effect is created once and reused across reloads, since only the geometry and
            // texture change.
            if (effect == null)
            {
                effect = new BasicEffect(device);
            }
        }

        public string getName() { return name; }
        /// <summary>
        /// "Terrain_1" gives "\Terrain_1".
        /// </summary>
        public string getScriptRootPath() { return "\\" + name; }
        public void update(float elapsed) { }

        public void draw(float elapsed, string technique)
        {
            // This guards against a call before loadModels, when there is no geometry to draw.
            if (vertices == null)
            {
                return;
            }
            GraphicsDevice device = level_model.device;
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;
            device.SamplerStates[0] = SamplerState.LinearWrap;
            effect.World = Matrix.Identity;
            effect.View = level_model.VIEW;
            effect.Projection = level_model.PROJECTION;
            effect.TextureEnabled = true;
            effect.Texture = texture;
            effect.LightingEnabled = true;
            effect.AmbientLightColor = Graphics_Settings.Ambient;
            effect.DirectionalLight0.Enabled = true;
            effect.DirectionalLight0.Direction = Graphics_Settings.LightDir;
            effect.DirectionalLight0.DiffuseColor = Graphics_Settings.LightColor;
            device.SetVertexBuffer(vertices);
            device.Indices = indices;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // The index list is a plain triangle list, so every three indices make one
                // triangle: 600 indices draw 200 triangles.
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, indices.IndexCount / 3);
            }
        }
    }
}
