#region File Description
/*#############################################
### VALMELOR Terrain Editor
###
### Importer, takes raw terrain input (from editor)
### to be stored in the XNB format.
#############################################*/
#endregion

#region Using Statements
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TerrainPipline
{
    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to import a file from disk into the specified type, TerrainVertex.
    /// 
    /// For Multipass Terrain - V1 Release
    /// </summary>
    [ContentImporter(".trn", DisplayName = "VALMELOR Terrain Importer", DefaultProcessor = "TerrainProcessor")]
    public class TerrainImporter : ContentImporter<TerrainVertex>
    {
        int NumSubdivisions;    // easy access to work out the size (significantly dont wanna calculate these each time)
        TerrainVertex vertexData;

        public override TerrainVertex Import(string filename, ContentImporterContext context)
        {
            Stream stream = new MemoryStream(File.ReadAllBytes(filename));
            BinaryReader input = new BinaryReader(stream);

            // setup data structures
            // read in the number of subdivisions
            NumSubdivisions = input.ReadInt32();
            int size = NumSubdivisions * NumSubdivisions;
            vertexData.subDivisions = NumSubdivisions;
            vertexData.Position = new Vector3[size];
            vertexData.UVs = new Vector2[size];
            vertexData.Color = new Vector4[size];

            // Now for EACH pixel
            for (int i = 0; i < size; ++i)
            {
                // Read the position, texture coordinates and color data.
                vertexData.Position[i].X = (float)input.ReadDouble();
                vertexData.Position[i].Y = (float)input.ReadDouble();
                vertexData.Position[i].Z = (float)input.ReadDouble();
                vertexData.UVs[i].X = input.ReadSingle();
                vertexData.UVs[i].Y = input.ReadSingle();

                vertexData.Color[i].X = input.ReadSingle();
                vertexData.Color[i].Y = input.ReadSingle();
                vertexData.Color[i].Z = input.ReadSingle();
                vertexData.Color[i].W = input.ReadSingle();

                // normalize the colors
                float divide = vertexData.Color[i].X;
                divide += vertexData.Color[i].Y;
                divide += vertexData.Color[i].Z;
                divide += vertexData.Color[i].W;

                vertexData.Color[i].X /= divide;
                vertexData.Color[i].Y /= divide;
                vertexData.Color[i].Z /= divide;
                vertexData.Color[i].W /= divide;
            }

            vertexData.TerrainID = input.ReadInt32();
            string tex = "";
            while (input.PeekChar() > 0){
                tex += input.ReadChar();
            }
            string[] TexSplit = tex.Split(';');

            vertexData.Tex_R = Path.GetFileNameWithoutExtension(TexSplit[0]);
            vertexData.Tex_G = Path.GetFileNameWithoutExtension(TexSplit[1]);
            vertexData.Tex_B = Path.GetFileNameWithoutExtension(TexSplit[2]);
            vertexData.Tex_A = Path.GetFileNameWithoutExtension(TexSplit[3]);
            input.Close();
            return vertexData;
        }
    }
}
