/*
 * Emitter kinds passed to Sound_Handler.Play, where player and ambient sounds play without a 3D
 * position.
 */
namespace PhantasmLib
{
    public enum SoundEmitterType
    {
        DEFAULT,
        GENERAL,
        ambient,
        other,
        player
    }
}
