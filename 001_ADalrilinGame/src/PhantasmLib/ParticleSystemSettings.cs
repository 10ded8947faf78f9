/*
 * StaticInit clears Definitions and refills it in file order, so every index held by a
 * ParticleSystem points into this list. IndexOf turns an effect name into that index. The path is
 * relative to the current working directory, not to the executable.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // particle effects from Content/Particles/Particles.txt, one a line "name burst rate life spread rise startSize endSize r g b"
    // (burst 0: a continuous emitter of rate particles a second)
    public static class ParticleSystemSettings
    {
        internal struct Definition
        {
            public string Name;
            public int Burst;
            public float Rate;
            public float Life;
            public float Spread;
            public float Rise;
            public float StartSize;
            public float EndSize;
            public Color Color;
        }

        internal static List<Definition> Definitions = new List<Definition>();

        public static void StaticInit(GraphicsDevice device)
        {
            Definitions.Clear();
            foreach (string line in File.ReadAllLines("Content/Particles/Particles.txt"))
            {
                // The fields are split on any run of whitespace, so spacing between columns may
                // vary.
                string[] v = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines whose first field starts with '#' are skipped.
                if (v.Length == 0 || v[0].StartsWith("#"))
                {
                    continue;
                }
                Definition d = new Definition();
                d.Name = v[0];
                // Every effect line needs eleven fields, or indexing throws
                // IndexOutOfRangeException.
                d.Burst = int.Parse(v[1], CultureInfo.InvariantCulture);
                d.Rate = float.Parse(v[2], CultureInfo.InvariantCulture);
                d.Life = float.Parse(v[3], CultureInfo.InvariantCulture);
                d.Spread = float.Parse(v[4], CultureInfo.InvariantCulture);
                d.Rise = float.Parse(v[5], CultureInfo.InvariantCulture);
                d.StartSize = float.Parse(v[6], CultureInfo.InvariantCulture);
                d.EndSize = float.Parse(v[7], CultureInfo.InvariantCulture);
                // The colour channels are integers, which the Color constructor treats as 0 to
                // 255.
                d.Color = new Color(int.Parse(v[8], CultureInfo.InvariantCulture), int.Parse(v[9], CultureInfo.InvariantCulture), int.Parse(v[10], CultureInfo.InvariantCulture));
                Definitions.Add(d);
            }
        }

        /// <summary>
        /// The first effect with the name wins, and -1 means none was found. Passing -1 to the
        /// ParticleSystem constructor throws on the list indexer.
        /// </summary>
        internal static int IndexOf(string name)
        {
            for (int i = 0; i < Definitions.Count; i++)
            {
                if (Definitions[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
