#region File Description
/*#############################################
### VALMELOR Terrain Editor
###
### Intermediate data for terrain.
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
    /// All data required to represent a terrain.
    /// One of these items is a single terrain.
    /// It will be stored in its XNB format, ready to be swapped to efficently.
    /// </summary>
    public struct terrainOutput
    {
        public int ID;

        public string Texture_Red;
        public string Texture_Green;
        public string Texture_Blue;
        public string Texture_Alpha;

        public VertexMultitextured[] vertices;
        public int[] terrainIndices;
        public int WIDTH;
        public float XValue;    // all this data is needed when rendering
        public float ZValue;
    }
}
