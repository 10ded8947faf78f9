// Stand-in for MonoGame's FBX/X importers (native Assimp does not load here): a .box file, one line "x y z"
// of half sizes, becomes a textured box
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace PlaceholderModelImporter
{
    [ContentImporter(".box", DisplayName = "Placeholder Box Importer", DefaultProcessor = "ModelProcessor")]
    public class PlaceholderModelImporter : ContentImporter<NodeContent>
    {
        /// <summary>
        /// Unlike MonoGame's FBX and X importers, which load the meshes, bones and materials stored
        /// in the file, this reads only the first non-blank line not starting with #, as three
        /// invariant-culture half sizes (1 each if there is no such line), and returns one box mesh
        /// with a default BasicMaterialContent.
        /// </summary>
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            Vector3 half = Vector3.One;
            foreach (string line in File.ReadAllLines(filename))
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                half = new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
                    float.Parse(parts[1], CultureInfo.InvariantCulture),
                    float.Parse(parts[2], CultureInfo.InvariantCulture));
                break;
            }

            MeshBuilder builder = MeshBuilder.StartMesh("box");
            int normalChannel = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());
            int uvChannel = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            builder.SetMaterial(new BasicMaterialContent());

            Vector3[] normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
            Vector2[] corners = { new Vector2(-1, -1), new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1) };
            int[] positions = new int[normals.Length * corners.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                // u x v = normal; the corners run clockwise seen from outside (XNA's front face)
                Vector3 normal = normals[i / corners.Length];
                Vector3 u = new Vector3(normal.Y, normal.Z, normal.X);
                Vector3 v = Vector3.Cross(normal, u);
                Vector2 corner = corners[i % corners.Length];
                positions[i] = builder.CreatePosition((normal + corner.X * u + corner.Y * v) * half);
            }
            for (int i = 0; i < positions.Length; i++)
            {
                Vector2 corner = corners[i % corners.Length];
                builder.SetVertexChannelData(normalChannel, normals[i / corners.Length]);
                builder.SetVertexChannelData(uvChannel, new Vector2((corner.X + 1) / 2, (1 - corner.Y) / 2));
                builder.AddTriangleVertex(positions[i]);
            }
            return builder.FinishMesh();
        }
    }
}
