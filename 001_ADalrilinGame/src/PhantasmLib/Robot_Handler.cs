/*
 * Loads ship definitions from a text file when staticInit is called, and keeps them in a list
 * indexed by line order. LoadLevelRobot turns a name into an index and loads that ship's model and
 * texture the first time it is asked for. getDefinition then hands the definition out by that
 * index. staticInit must run first, since it stores the ContentManager that the loading uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // ship definitions from Content/Robots/Robots.txt, one a line "name modelID maxHP speed projectile damage"
    public static class Robot_Handler
    {
        internal class Definition
        {
            public string name;
            public int modelID;
            public float maxHealth;
            public float speed;
            public string projectile;
            public float damage;
            public Model model;
            public Texture2D texture;
        }

        internal static ContentManager content;
        static List<Definition> definitions = new List<Definition>();

        public static void staticInit(ContentManager contentManager)
        {
            content = contentManager;
            definitions.Clear();
            foreach (string line in File.ReadAllLines(Path.Combine("Content", "Robots", "Robots.txt")))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than six fields, or starting with #, are skipped and take no
                // index; a malformed number throws FormatException.
                if (parts.Length < 6 || parts[0].StartsWith("#"))
                {
                    continue;
                }
                Definition definition = new Definition();
                definition.name = parts[0];
                definition.modelID = int.Parse(parts[1], CultureInfo.InvariantCulture);
                definition.maxHealth = float.Parse(parts[2], CultureInfo.InvariantCulture);
                definition.speed = float.Parse(parts[3], CultureInfo.InvariantCulture);
                // The projectile is kept as its name from the file, not as an index into
                // Projectiles.
                definition.projectile = parts[4];
                definition.damage = float.Parse(parts[5], CultureInfo.InvariantCulture);
                definitions.Add(definition);
            }
        }

        /// <summary>Index of the named definition, its model loaded; -1 when unknown.</summary>
        public static int LoadLevelRobot(string name)
        {
            int index = -1;
            for (int i = 0; i < definitions.Count; i++)
            {
                // The comparison is ordinal and case-sensitive; if two lines share a name, the
                // first one wins.
                if (definitions[i].name == name)
                {
                    index = i;
                    break;
                }
            }
            // Assets load only once per definition; later calls reuse them. They are looked up by
            // the ship's name, e.g. "frigate" loads Robots/Models/frigate and
            // Robots/Textures/frigate_d.
            if (index != -1 && content != null && definitions[index].model == null)
            {
                definitions[index].model = content.Load<Model>("Robots/Models/" + name);
                definitions[index].texture = content.Load<Texture2D>("Robots/Textures/" + name + "_d");
            }
            return index;
        }

        internal static Definition getDefinition(int index)
        {
            // Passing -1 from an unknown name throws ArgumentOutOfRangeException.
            return definitions[index];
        }
    }
}
