#region File Description
/*#############################################
### VALMELOR Terrain Editor
###
### Processor, takes raw terrain input (from editor)
### passes through to be stored in the XNB format.
#############################################*/
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TerrainPipline
{
    /// <summary>
    /// This class will be instantiated by the XNA Framework Content Pipeline
    /// to apply custom processing to content data, converting an object of
    /// type TInput to TOutput. The input and output types may be the same if
    /// the processor wishes to alter data without changing its type.
    /// 
    /// For Multipass Terrain - V1 Release
    /// </summary>
    [ContentProcessor(DisplayName = "TerrainPipline.TerrainProcessor")]
    public class TerrainProcessor : ContentProcessor<TerrainVertex, terrainOutput>
    {
        int WIDTH, HEIGHT;

        public override terrainOutput Process(TerrainVertex input, ContentProcessorContext context)
        {
            terrainOutput output = new terrainOutput();
            output.WIDTH = input.subDivisions;
            WIDTH = HEIGHT = input.subDivisions;

            output.ID = input.TerrainID;

            output.Texture_Red = input.Tex_R;
            output.Texture_Green = input.Tex_G;
            output.Texture_Blue = input.Tex_B;
            output.Texture_Alpha = input.Tex_A;

            // Create the arrays we need for the vertex, indexes
            output.vertices = new VertexMultitextured[WIDTH * HEIGHT];

            // variables for the bounding box
            float minX, minZ;
            minX = minZ = float.MaxValue;
            float maxX, maxZ;
            maxX = maxZ = float.MinValue;

            // Create our vertex data and texture cords
            for (int i = 0; i < output.vertices.Length; i++)
            {
                output.vertices[i].Position.X = -input.Position[i].Z;
                output.vertices[i].Position.Y = input.Position[i].Y;
                output.vertices[i].Position.Z = input.Position[i].X;

                // work out the bounding box
                if (minX > output.vertices[i].Position.X) minX = output.vertices[i].Position.X;
                if (minZ > output.vertices[i].Position.Z) minZ = output.vertices[i].Position.Z;
                if (maxX < output.vertices[i].Position.X) maxX = output.vertices[i].Position.X;
                if (maxZ < output.vertices[i].Position.Z) maxZ = output.vertices[i].Position.Z;

                output.vertices[i].TextureCoordinate = input.UVs[i];
                output.vertices[i].TexWeights = input.Color[i];
            }

            // Work out the texcoords for the heightmaps
            for (int i = 0; i < output.vertices.Length; i++)
            {
                // swapped
                output.vertices[i].vTextureCoordinate.Y = output.vertices[i].Position.X / maxX;
                output.vertices[i].vTextureCoordinate.X = output.vertices[i].Position.Z / maxZ;
            }
            // Lets store the scale values for rendering
            output.XValue = (float)WIDTH / (maxX - minX);
            output.ZValue = (float)WIDTH / (maxZ - minZ);

            // create the indices for the terrain
            output.terrainIndices = new int[(WIDTH-1) * (HEIGHT-1) * 6];

            for (int x = 0; x < WIDTH - 1; x++)
            {
                for (int y = 0; y < HEIGHT - 1; y++)
                {
                    output.terrainIndices[(x * (WIDTH-1) + y) * 6] = (x + 1) * WIDTH + (y + 1);
                    output.terrainIndices[(x * (WIDTH-1) + y) * 6 + 1] = ((x + 1) * WIDTH + y);
                    output.terrainIndices[(x * (WIDTH-1) + y) * 6 + 2] = (x * WIDTH + y);

                    output.terrainIndices[(x * (WIDTH-1) + y) * 6 + 3] = ((x + 1) * WIDTH + (y + 1));
                    output.terrainIndices[(x * (WIDTH-1) + y) * 6 + 4] = (x * WIDTH + y);
                    output.terrainIndices[(x * (WIDTH-1) + y) * 6 + 5] = (x * WIDTH + (y + 1));
                }
            }

            // calc the triangle normals for the terrain
            for (int tri = 0; tri < output.terrainIndices.Length; tri += 3)
            {
                Vector3 vecPos, vecLeft, vecDown;
                vecPos = output.vertices[output.terrainIndices[tri]].Position;
                vecLeft = output.vertices[output.terrainIndices[tri + 1]].Position;
                vecDown = output.vertices[output.terrainIndices[tri + 2]].Position;

                Vector3 vecA = vecDown - vecPos;
                Vector3 vecB = vecLeft - vecPos;
                Vector3 normVec = Vector3.Cross(vecA, vecB);
                normVec.Normalize();
                output.vertices[output.terrainIndices[tri]].Normal += normVec;
                output.vertices[output.terrainIndices[tri + 1]].Normal += normVec;
                output.vertices[output.terrainIndices[tri + 2]].Normal += normVec;

            }

            // Now we need to invert all of the normals
            for (int i = 0; i < output.vertices.Length; ++i)
            {
                output.vertices[i].Normal *= -1;
                output.vertices[i].Normal.Normalize();
            }

            // AND THEN TANGENTS
            for (int y = 0; y < HEIGHT; y++)
            {
                for (int x = 0; x < WIDTH; x++)
                {
                    int currentVertex = x + y * WIDTH;
                    Vector3 vecLeftPos = output.vertices[currentVertex].Position;
                    if (x < WIDTH - 1)
                    {
                        Vector3 vecRightPos = output.vertices[currentVertex + 1].Position;
                        output.vertices[currentVertex].Tangent = vecRightPos - vecLeftPos;
                    }
                    else
                    {
                        Vector3 vecRightPos = output.vertices[currentVertex - 1].Position;
                        output.vertices[currentVertex].Tangent = vecLeftPos - vecRightPos;
                    }
                    output.vertices[currentVertex].Tangent.Normalize();
                }
            }

            return output;
        }
    }
}
