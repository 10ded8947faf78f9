/*
 * This holds the cursor texture that Menu_Manager.StaticInit loads and DrawCursor draws.
 */
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public static class Menu_System
    {
        public static Texture2D MenuCursor;
    }
}
