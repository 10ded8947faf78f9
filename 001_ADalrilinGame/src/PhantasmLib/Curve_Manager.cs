/*
 * Loads the level's NPC paths into three looping XNA curves per path, one per axis, and samples
 * them as 3D positions.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    // the level's NPC paths from its Curves.txt: the curve count; per curve its key count, then a line "t x y z" a key
    public static class Curve_Manager
    {
        /// <summary>
        /// Empty until Initialize, so getNumberCurves gives 0 before a file is loaded.
        /// </summary>
        static Curve[,] curves = new Curve[0, 3];

        public static void Initialize(string file)
        {
            // Splits on any whitespace and drops empties, so the layout is free: "1 2 0 0 0 0 4 1
            // 2 3" is one curve whose keys are (0,0,0) at 0 and (1,2,3) at 4.
            string[] v = File.ReadAllText(file.Replace('\\', '/')).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int next = 0;
            int count = int.Parse(v[next++], CultureInfo.InvariantCulture);
            curves = new Curve[count, 3];
            for (int i = 0; i < count; i++)
            {
                for (int axis = 0; axis < 3; axis++)
                {
                    curves[i, axis] = new Curve();
                    // Cycle repeats the path, so positions past the last key start the walk over.
                    curves[i, axis].PreLoop = CurveLoopType.Cycle;
                    curves[i, axis].PostLoop = CurveLoopType.Cycle;
                }
                int keys = int.Parse(v[next++], CultureInfo.InvariantCulture);
                for (int k = 0; k < keys; k++)
                {
                    float t = float.Parse(v[next++], CultureInfo.InvariantCulture);
                    for (int axis = 0; axis < 3; axis++)
                    {
                        curves[i, axis].Keys.Add(new CurveKey(t, float.Parse(v[next++], CultureInfo.InvariantCulture)));
                    }
                }
                for (int axis = 0; axis < 3; axis++)
                {
                    curves[i, axis].ComputeTangents(CurveTangent.Smooth);
                }
            }
        }
        public static int getNumberCurves()
        {
            return curves.GetLength(0);
        }
        public static Vector3 EvaluateCurve(int curve, float position)
        {
            return new Vector3(curves[curve, 0].Evaluate(position), curves[curve, 1].Evaluate(position), curves[curve, 2].Evaluate(position));
        }
        public static float MaxPosition(int curve)
        {
            // All three axes share each key's t, so the x curve's last key gives the path length;
            // a curve with no keys throws.
            return curves[curve, 0].Keys[curves[curve, 0].Keys.Count - 1].Position;
        }
    }
}
