#region File Description
/*#############################################
### VALMELOR Terrain Editor
###
### VertexData output for method for multipass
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
    /// Custom vertex structure for this application to work off.
    /// this is all of the input data for the terrain.
    /// NOT the same object needed as a terrain collection.
    /// </summary>
    public struct TerrainVertex
    {
        public Vector3[] Position;
        public Vector2[] UVs;
        public Vector4[] Color;
        public int TerrainID;
        public string Tex_R;
        public string Tex_G;
        public string Tex_B;
        public string Tex_A;
        public int subDivisions;    // size of terrain

    }
}
