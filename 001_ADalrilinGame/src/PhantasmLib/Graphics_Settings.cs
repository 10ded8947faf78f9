/*
 * Holds display, bloom, volume and lighting values as static fields. The first eight are stored in
 * a per-user text file, one per line, in a fixed order that LoadSettings and SaveSettings share;
 * the clear colour, shader technique and lights are never saved.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    /// <summary>
    /// Screen, bloom, volume and light settings, kept one value a line in the settings file.
    /// </summary>
    public static class Graphics_Settings
    {
        public static int DefaultscreenWidth = 1280;
        public static int DefaultscreenHeight = 720;
        public static int screenWidth = DefaultscreenWidth;
        public static int screenHeight = DefaultscreenHeight;
        public static bool FullScreen = false;
        public static bool Bloom = true;
        public static int BloomSetting = 0;
        public static float VolumeBG = 0.8f;
        public static float VolumeForeground = 1f;
        public static float VolumeAmbient = 0.8f;
        public static Color ClearColor = Color.CornflowerBlue;
        public static string ShaderTechnique = "DirectionalLight";
        public static Vector3 Ambient = new Vector3(0.4f);
        public static Vector3 LightDir = Vector3.Normalize(new Vector3(-1, -1, -1));
        public static Vector3 LightColor = new Vector3(0.8f);

        public static string getSettingsPath()
        {
            // Under the user's Personal folder; the folder is created if missing, so a first save
            // can write.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "VALMELOR");
            Directory.CreateDirectory(path);
            return Path.Combine(path, "Settings.txt");
        }
        public static void LoadSettings()
        {
            string path = getSettingsPath();
            // With no file yet, the defaults above stay.
            if (!File.Exists(path))
            {
                return;
            }
            // Lines are read by index in SaveSettings' order; fewer than eight lines or a bad
            // value throws, leaving the fields parsed so far changed.
            string[] lines = File.ReadAllLines(path);
            screenWidth = int.Parse(lines[0], CultureInfo.InvariantCulture);
            screenHeight = int.Parse(lines[1], CultureInfo.InvariantCulture);
            FullScreen = bool.Parse(lines[2]);
            Bloom = bool.Parse(lines[3]);
            BloomSetting = int.Parse(lines[4], CultureInfo.InvariantCulture);
            VolumeBG = float.Parse(lines[5], CultureInfo.InvariantCulture);
            VolumeForeground = float.Parse(lines[6], CultureInfo.InvariantCulture);
            VolumeAmbient = float.Parse(lines[7], CultureInfo.InvariantCulture);
        }
        public static void SaveSettings()
        {
            // Invariant culture keeps "0.8" with a dot in any locale, so LoadSettings parses it
            // back; bools are written as True or False, which bool.Parse accepts.
            File.WriteAllLines(getSettingsPath(), new string[]
            {
                screenWidth.ToString(CultureInfo.InvariantCulture),
                screenHeight.ToString(CultureInfo.InvariantCulture),
                FullScreen.ToString(),
                Bloom.ToString(),
                BloomSetting.ToString(CultureInfo.InvariantCulture),
                VolumeBG.ToString(CultureInfo.InvariantCulture),
                VolumeForeground.ToString(CultureInfo.InvariantCulture),
                VolumeAmbient.ToString(CultureInfo.InvariantCulture)
            });
        }
    }
}
