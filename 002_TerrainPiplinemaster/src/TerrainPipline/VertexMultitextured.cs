#region File Description
/*#############################################
### VALMELOR Terrain Editor
###
### VertexData output for method for multipass,
### data you are storing for each vertex of the terrain.
#############################################*/
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace TerrainPipline
{
    /// <summary>
    /// Custom vertex structure for multitexturing with 1 blend layer.
    /// This object will hold the content for each vertex once it has been processed (XNB file)
    /// </summary>
    public struct VertexMultitextured : IVertexType
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector3 Tangent;
        public Vector2 TextureCoordinate;
        public Vector4 TexWeights;  // splatweights, x is 1st tex_red, y is 2nd etc..
        public Vector2 vTextureCoordinate; // New texcoordinate just for the heightmap rendering

        public static int SizeInBytes = 3 * 12 + 8 + 16 + 8;
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
        (
                new VertexElement(0,        VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                new VertexElement(12,       VertexElementFormat.Vector3, VertexElementUsage.Normal,0),
                new VertexElement(12 + 12,  VertexElementFormat.Vector3, VertexElementUsage.Tangent, 0),
                new VertexElement(24 + 12,  VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate,0),

                new VertexElement(32 + 12,  VertexElementFormat.Vector4, VertexElementUsage.Color, 0),
                new VertexElement(48 + 12,  VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate,1)
        );

        // Explicitly Define IVertexType.VertexDeclaration
        VertexDeclaration IVertexType.VertexDeclaration
        {
            get { return VertexDeclaration; }
        }
    }
}
