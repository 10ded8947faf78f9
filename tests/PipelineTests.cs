/*
 * Checks the terrain content pipeline: TerrainImporter reading a binary .trn file,
 * TerrainProcessor turning a vertex grid into indexed vertices with normals, and the built
 * Terrain_1 to Terrain_4 levels loaded back through a ContentManager. The level test then checks
 * each level's grid text file against the terrain heights and confirms that the named tiles and
 * the port tiles are water. NoGraphics answers the ContentManager's request for a graphics service
 * with no device behind it.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TerrainPipline;
using Xunit;

namespace Valmelor.Tests
{
    public class PipelineTests
    {
        // 3x3 terrain as the editor writes it: vertex a*3+b at input (X = b*5, Z = -a*5), height = slope * output X
        static TerrainVertex MakeTerrain(float slope)
        {
            TerrainVertex input = new TerrainVertex();
            input.subDivisions = 3;
            input.Position = new Vector3[9];
            input.UVs = new Vector2[9];
            input.Color = new Vector4[9];
            for (int i = 0; i < 9; i++)
            {
                int a = i / 3, b = i % 3;
                input.Position[i] = new Vector3(b * 5, slope * a * 5, -a * 5);
                input.Color[i] = new Vector4(1, 0, 0, 0);
            }
            input.TerrainID = 7;
            input.Tex_R = "sand";
            input.Tex_G = "grass";
            input.Tex_B = "rock";
            input.Tex_A = "seabed";
            return input;
        }

        [Theory]
        [InlineData(0f)]
        [InlineData(1f)]
        public void ProcessorSwapsAxesIndexesQuadsAndComputesNormals(float slope)
        {
            terrainOutput output = new TerrainProcessor().Process(MakeTerrain(slope), null);

            // Vertex 7 is a = 2, b = 1: in at (5, 10·slope, -10), out at (10, 10·slope, 5), so
            // output X is minus input Z and output Z is input X.
            Assert.Equal(new Vector3(10, slope * 10, 5), output.vertices[7].Position);
            // The first quad's two triangles, 4-3-0 and 4-0-1, built from the corners 0, 1, 3 and
            // 4.
            Assert.Equal(new[] { 4, 3, 0, 4, 0, 1 }, output.terrainIndices[0..6]);
            // 2x2 quads times 6 indices, two triangles each, gives 24.
            Assert.Equal(2 * 2 * 6, output.terrainIndices.Length);
            // Height rises by slope per unit of output X, so the plane's normal is (-slope, 1, 0)
            // normalised: (0, 1, 0) for slope 0, about (-0.707, 0.707, 0) for slope 1, and every
            // vertex, edges included, must match it.
            Vector3 expected = Vector3.Normalize(new Vector3(-slope, 1, 0));
            foreach (VertexMultitextured vertex in output.vertices)
            {
                Assert.True(Vector3.Distance(expected, vertex.Normal) < 1e-5f, vertex.Normal.ToString());
            }
            Assert.Equal(3, output.WIDTH);
            Assert.Equal(7, output.ID);
            Assert.Equal("sand grass rock seabed", string.Join(" ", output.Texture_Red, output.Texture_Green, output.Texture_Blue, output.Texture_Alpha));
        }

        [Fact]
        public void ImporterReadsTrnAndNormalisesWeights()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".trn");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                // Subdivisions 2 means 2x2 = 4 vertices, each written as three doubles of
                // position, two floats of UV and four floats of weight.
                writer.Write(2);
                for (int i = 0; i < 4; i++)
                {
                    writer.Write((double)i);
                    writer.Write(-1.5);
                    writer.Write(-2.0 * i);
                    writer.Write(0.5f);
                    writer.Write(0.25f);
                    // Weights 1, 1, 2, 0 sum to 4 and should come back as 0.25, 0.25, 0.5, 0.
                    writer.Write(1f);
                    writer.Write(1f);
                    writer.Write(2f);
                    writer.Write(0f);
                }
                writer.Write(3);
                // The texture list is written as raw ASCII with ';' between names and no length
                // prefix in front.
                writer.Write(Encoding.ASCII.GetBytes("tex/a.png;b;c.dds;d"));
            }
            TerrainVertex input = new TerrainImporter().Import(file, null);
            File.Delete(file);

            Assert.Equal(2, input.subDivisions);
            // Vertex 3 went in as (3, -1.5, -6) in doubles and comes back as floats.
            Assert.Equal(new Vector3(3, -1.5f, -6), input.Position[3]);
            Assert.Equal(new Vector2(0.5f, 0.25f), input.UVs[3]);
            Assert.Equal(new Vector4(0.25f, 0.25f, 0.5f, 0), input.Color[3]);
            Assert.Equal(3, input.TerrainID);
            // Folder and extension are dropped: "tex/a.png" becomes "a", "c.dds" becomes "c".
            Assert.Equal("a b c d", string.Join(" ", input.Tex_R, input.Tex_G, input.Tex_B, input.Tex_A));
        }

        /// <summary>
        /// Returns itself for the graphics-device service and null for any other; its device is
        /// null and its events ignore handlers.
        /// </summary>
        class NoGraphics : IServiceProvider, IGraphicsDeviceService
        {
            public GraphicsDevice GraphicsDevice { get { return null; } }
            public event EventHandler<EventArgs> DeviceCreated { add { } remove { } }
            public event EventHandler<EventArgs> DeviceDisposing { add { } remove { } }
            public event EventHandler<EventArgs> DeviceReset { add { } remove { } }
            public event EventHandler<EventArgs> DeviceResetting { add { } remove { } }
            public object GetService(Type serviceType) { return serviceType == typeof(IGraphicsDeviceService) ? this : null; }
        }

        // The built level loads back as the game loads it, and its grid file marks exactly the tiles with land
        // at a corner as blocked, leaving every tile the code names and every dock sailable.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void BuiltLevelLoadsAndMatchesItsGrid(int level)
        {
            string levels = Path.Combine(AppContext.BaseDirectory, "Content", "Levels");
            ContentManager content = new ContentManager(new NoGraphics(), Path.Combine(AppContext.BaseDirectory, "Content"));
            terrainOutput terrain = content.Load<terrainOutput>("Levels/Terrain_" + level);

            Assert.Equal(level, terrain.ID);
            Assert.Equal("sand grass rock seabed", string.Join(" ", terrain.Texture_Red, terrain.Texture_Green, terrain.Texture_Blue, terrain.Texture_Alpha));
            // 61x61 vertices make 60x60 quads, each indexed as two triangles of 3.
            Assert.Equal(61 * 61, terrain.vertices.Length);
            Assert.Equal(60 * 60 * 6, terrain.terrainIndices.Length);
            // The last vertex sits at (1200, height, 1200), so vertices are 1200 / 60 = 20 units
            // apart, as the grid header's 20 expects.
            Assert.Equal(new Vector3(1200, terrain.vertices[61 * 61 - 1].Position.Y, 1200), terrain.vertices[61 * 61 - 1].Position);

            string[] grid = File.ReadAllLines(Path.Combine(levels, "Terrain_" + level + ".txt"));
            // The header line must match exactly before the 60 rows below it are checked.
            Assert.Equal("60 60 20 0 0", grid[0]);
            for (int row = 0; row < 60; row++)
            {
                for (int col = 0; col < 60; col++)
                {
                    // vertex a*61+b sits at x = 20a, z = 20b
                    float top = Math.Max(Math.Max(terrain.vertices[col * 61 + row].Position.Y, terrain.vertices[(col + 1) * 61 + row].Position.Y),
                        Math.Max(terrain.vertices[col * 61 + row + 1].Position.Y, terrain.vertices[(col + 1) * 61 + row + 1].Position.Y));
                    Assert.Equal(top > 0 ? '#' : '.', grid[1 + row][col]);
                }
            }
            string[] ports = File.ReadAllLines(Path.Combine(levels, "Terrain_" + level, "Port Tiles.txt"));
            // Each tile is row*60 + col: 2030 is row 33, column 50.
            int[] named = { 2030, 236, 36, 2020, 2026, 2027, 2028, 2029, 2031, 2032, 2033, 2089, 2145 };
            foreach (int tile in named)
            {
                Assert.Equal('.', grid[1 + tile / 60][tile % 60]);
            }
            for (int line = 1; line < (ports[0] == "3" ? 9 : 6); line += 3)
            {
                int lookAt = int.Parse(ports[line]), dock = int.Parse(ports[line + 1]);
                Assert.Equal("..", "" + grid[1 + lookAt / 60][lookAt % 60] + grid[1 + dock / 60][dock % 60]);
            }
        }
    }
}
