/*
 * Loads a character's per-bone animation keyframes and its initial bone transforms from a text
 * file in a single pass. An index, next, walks the file's lines in order. getAnimation,
 * getMovementSpeed and getInitialBoneTransform then serve the parsed data by animation index or
 * bone index.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    // one animation's bone rotations and translations, [frame][bone]
    public struct AnimationFrames
    {
        public Vector3[][] Rotations;
        public Vector3[][] Translations;
    }

    // a character's bone animations: the count; per animation "speed frames", then a line a frame of
    // "rx ry rz tx ty tz" per bone (degrees); last, a line of the same shape with the initial transforms
    public class RigidBodyAnimations
    {
        float[] speeds;
        Vector3[][][] rotations;      // [animation][frame][bone]
        Vector3[][][] translations;
        Matrix[] initialTransforms;

        public RigidBodyAnimations(int numBones, string file)
        {
            // Backslashes become forward slashes so that paths written with Windows separators
            // still open on platforms that use '/'.
            string[] lines = File.ReadAllLines(file.Replace('\\', '/'));
            int next = 0;
            int count = int.Parse(lines[next++].Trim(), CultureInfo.InvariantCulture);
            speeds = new float[count];
            rotations = new Vector3[count][][];
            translations = new Vector3[count][][];
            for (int a = 0; a < count; a++)
            {
                float[] header = ReadNumbers(lines[next++]);
                speeds[a] = header[0];
                // The frame count is read as a float and truncated, so "12.0" gives 12 frames.
                int frames = (int)header[1];
                rotations[a] = new Vector3[frames][];
                translations[a] = new Vector3[frames][];
                for (int f = 0; f < frames; f++)
                {
                    ReadBones(lines[next++], numBones, out rotations[a][f], out translations[a][f]);
                }
            }
            Vector3[] rot, trans;
            // The line right after the last frame of the last animation holds the initial
            // transforms; any later lines are never read.
            ReadBones(lines[next], numBones, out rot, out trans);
            initialTransforms = new Matrix[numBones];
            for (int b = 0; b < numBones; b++)
            {
                // With XNA's row-vector matrices the product applies X, then Y, then Z rotation,
                // then the translation; angles in the file are degrees.
                initialTransforms[b] = Matrix.CreateRotationX(MathHelper.ToRadians(rot[b].X)) *
                    Matrix.CreateRotationY(MathHelper.ToRadians(rot[b].Y)) *
                    Matrix.CreateRotationZ(MathHelper.ToRadians(rot[b].Z)) *
                    Matrix.CreateTranslation(trans[b]);
            }
        }
        static float[] ReadNumbers(string line)
        {
            // A null separator array splits on any whitespace, and empty entries are dropped so
            // repeated spaces are harmless.
            string[] v = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float[] numbers = new float[v.Length];
            for (int i = 0; i < v.Length; i++)
            {
                numbers[i] = float.Parse(v[i], CultureInfo.InvariantCulture);
            }
            return numbers;
        }
        static void ReadBones(string line, int numBones, out Vector3[] rot, out Vector3[] trans)
        {
            float[] n = ReadNumbers(line);
            rot = new Vector3[numBones];
            trans = new Vector3[numBones];
            // Only complete groups of six numbers are read. With 14 numbers and numBones 3, bones
            // 0 and 1 are filled and bone 2 stays at Vector3.Zero; numbers past numBones groups
            // are ignored.
            for (int b = 0; b < numBones && b * 6 + 5 < n.Length; b++)
            {
                rot[b] = new Vector3(n[b * 6], n[b * 6 + 1], n[b * 6 + 2]);
                trans[b] = new Vector3(n[b * 6 + 3], n[b * 6 + 4], n[b * 6 + 5]);
            }
        }
        public int getNumberAnimations()
        {
            return speeds.Length;
        }
        public AnimationFrames getAnimation(int index)
        {
            AnimationFrames animation = new AnimationFrames();
            // The struct holds references to these arrays, not copies, so any change a caller
            // makes to them changes the stored animation.
            animation.Rotations = rotations[index];
            animation.Translations = translations[index];
            return animation;
        }
        public float getMovementSpeed(int index)
        {
            return speeds[index];
        }
        public Matrix getInitialBoneTransform(int bone)
        {
            return initialTransforms[bone];
        }
    }
}
