/*
 * Two tile states; NONE is 0, the default of any TileStatus field.
 */
namespace PhantasmLib
{
    public enum TileStatus
    {
        NONE,
        MOUSE
    }
}
