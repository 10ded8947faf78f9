using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class Sound_Handler
    {
        public static void Initialize() { }
        public static void InitializeDebug(SpriteBatch spriteBatch, SpriteFont font, ref Matrix transform) { }
        public static void setBackgroundVolume(float volume) { }
        public static void setFXVolume(float volume) { }
        public static void setAMBVolume(float volume) { }
        public static void update(Vector3 listener) { }
        public static void StopAll() { }
        public static void PauseAll() { }
        public static void ResumeAll() { }
        public static void stopALLBackgroundSounds() { }
        public static void Play(string cue, SoundEmitterType type) { }
        public static void Play(string cue, SoundEmitterType type, int worldID, Vector3 position) { }
        public static void Stop(string cue, AudioStopOptions options, int worldID, SoundEmitterType type) { }
    }
}
