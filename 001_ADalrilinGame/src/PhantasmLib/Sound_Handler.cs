/*
 * Maps cue names to sound files, loads each file once in Initialize, and plays cues as
 * SoundEffectInstances that are tracked in the playing list. Every new instance gets the volume of
 * its category, and the volume setters update instances already playing. update must be called
 * regularly: it clears finished instances and re-applies 3D positioning against the moving
 * listener. Play, Stop and the All methods start, stop, pause and resume entries of that same
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    // plays the cues of Content/Sounds/Cues.txt, one a line "category file cue name" (category bg, fx or amb; bg and amb loop)
    public static class Sound_Handler
    {
        class Playing
        {
            public string Cue;
            public string Category;
            public SoundEffectInstance Instance;
            public AudioEmitter Emitter;
        }

        /// <summary>
        /// Cue name mapped to { category, file }; a cue name repeated in the file keeps its last
        /// line.
        /// </summary>
        static Dictionary<string, string[]> cues = new Dictionary<string, string[]>();
        /// <summary>
        /// Keyed by file path, so several cues naming the same file share one SoundEffect.
        /// </summary>
        static Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        /// <summary>
        /// Every started instance, until it stops by itself (seen by update) or is stopped here and
        /// disposed.
        /// </summary>
        static List<Playing> playing = new List<Playing>();
        static AudioListener listener = new AudioListener();
        static float backgroundVolume = 1;
        static float fxVolume = 1;
        static float ambientVolume = 1;

        public static void Initialize()
        {
            // cue name -> { category, file }
            cues.Clear();
            foreach (string line in File.ReadAllLines("Content/Sounds/Cues.txt"))
            {
                // Splitting into at most three parts lets the cue name contain spaces; lines with
                // fewer than three parts are ignored.
                string[] v = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (v.Length == 3)
                {
                    cues[v[2]] = new string[] { v[0], v[1] };
                }
            }
            sounds.Clear();
            SoundEffect.DistanceScale = 320;   // full volume within the camera's distance (16 tiles), fading beyond
            foreach (string[] cue in cues.Values)
            {
                if (!sounds.ContainsKey(cue[1]))
                {
                    // The file path from the cue line is relative to the Content folder; a missing
                    // or unreadable file throws here.
                    using (Stream stream = File.OpenRead("Content/" + cue[1]))
                    {
                        sounds[cue[1]] = SoundEffect.FromStream(stream);
                    }
                }
            }
        }
        public static void InitializeDebug(SpriteBatch spriteBatch, SpriteFont font, ref Matrix transform)
        {
        }
        public static void setBackgroundVolume(float volume)
        {
            backgroundVolume = volume;
            ApplyVolumes();
        }
        public static void setFXVolume(float volume)
        {
            fxVolume = volume;
            ApplyVolumes();
        }
        public static void setAMBVolume(float volume)
        {
            ambientVolume = volume;
            ApplyVolumes();
        }
        /// <summary>
        /// Any category other than bg or amb uses the FX volume. The clamp keeps it between 0 and
        /// 1, so 1.5 plays at 1 and -0.2 at 0.
        /// </summary>
        static float VolumeOf(string category)
        {
            float volume = fxVolume;
            if (category == "bg")
            {
                volume = backgroundVolume;
            }
            else if (category == "amb")
            {
                volume = ambientVolume;
            }
            return MathHelper.Clamp(volume, 0, 1);
        }
        static void ApplyVolumes()
        {
            foreach (Playing p in playing)
            {
                p.Instance.Volume = VolumeOf(p.Category);
            }
        }
        public static void update(Vector3 listenerPosition)
        {
            listener.Position = listenerPosition;
            // The loop runs backwards so that RemoveAt does not skip the next entry. Only fx
            // instances stop by themselves, because every other category loops.
            for (int i = playing.Count - 1; i >= 0; i--)
            {
                if (playing[i].Instance.State == SoundState.Stopped)
                {
                    playing[i].Instance.Dispose();
                    playing.RemoveAt(i);
                }
                else if (playing[i].Emitter != null)
                {
                    // The emitter keeps the position given to Play; only the listener moves here.
                    playing[i].Instance.Apply3D(listener, playing[i].Emitter);
                }
            }
        }
        public static void StopAll()
        {
            for (int i = playing.Count - 1; i >= 0; i--)
            {
                Stop(i);
            }
        }
        /// <summary>
        /// Only instances that are playing are paused, and ResumeAll resumes every paused one.
        /// </summary>
        public static void PauseAll()
        {
            foreach (Playing p in playing)
            {
                if (p.Instance.State == SoundState.Playing)
                {
                    p.Instance.Pause();
                }
            }
        }
        public static void ResumeAll()
        {
            foreach (Playing p in playing)
            {
                if (p.Instance.State == SoundState.Paused)
                {
                    p.Instance.Resume();
                }
            }
        }
        public static void stopALLBackgroundSounds()
        {
            for (int i = playing.Count - 1; i >= 0; i--)
            {
                if (playing[i].Category == "bg")
                {
                    Stop(i);
                }
            }
        }
        public static void Play(string cue, SoundEmitterType type)
        {
            // With no emitter the cue plays without 3D positioning; type is not read.
            Start(cue, null);
        }
        public static void Play(string cue, SoundEmitterType type, int worldID, Vector3 position)
        {
            AudioEmitter emitter = null;
            // Player and ambient sounds play without a 3D position; any other type is placed at
            // the given position.
            if (type != SoundEmitterType.player && type != SoundEmitterType.ambient)
            {
                emitter = new AudioEmitter();
                emitter.Position = position;
            }
            Start(cue, emitter);
        }
        // stops every instance of the cue, whatever emitter it was played with
        public static void Stop(string cue, AudioStopOptions options, int worldID, SoundEmitterType type)
        {
            for (int i = playing.Count - 1; i >= 0; i--)
            {
                if (playing[i].Cue == cue)
                {
                    Stop(i);
                }
            }
        }
        static void Stop(int i)
        {
            // The instance is stopped, then disposed, then dropped from the list, so a stopped
            // instance is never used again.
            playing[i].Instance.Stop();
            playing[i].Instance.Dispose();
            playing.RemoveAt(i);
        }
        static void Start(string cue, AudioEmitter emitter)
        {
            string[] entry;
            SoundEffect sound;
            // An unknown cue, or one whose file is not in sounds, is ignored without any error.
            if (!cues.TryGetValue(cue, out entry) || !sounds.TryGetValue(entry[1], out sound))
            {
                return;
            }
            Playing p = new Playing();
            p.Cue = cue;
            p.Category = entry[0];
            p.Emitter = emitter;
            p.Instance = sound.CreateInstance();
            // Only fx plays once; bg, amb and any other category loop until stopped.
            p.Instance.IsLooped = p.Category != "fx";
            p.Instance.Volume = VolumeOf(p.Category);
            p.Instance.Play();
            if (emitter != null)
            {
                // Positioning is applied at once, so the sound does not wait for the next update
                // to be placed.
                p.Instance.Apply3D(listener, emitter);
            }
            playing.Add(p);
        }
    }
}
