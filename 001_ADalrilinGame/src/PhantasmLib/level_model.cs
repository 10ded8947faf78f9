/*
 * Static drawing state for the level: staticInit stores the device and projection, update replaces
 * the view each frame, and setProjection swaps in a new projection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    /// <summary>
    /// The level's shared drawing state (device, view, projection) that Levels_Manager draws with.
    /// </summary>
    public static class level_model
    {
        internal static GraphicsDevice device;
        /// <summary>
        /// Identity until update or staticInit runs, so anything drawn before then uses identity
        /// matrices.
        /// </summary>
        internal static Matrix VIEW = Matrix.Identity;
        internal static Matrix PROJECTION = Matrix.Identity;

        public static void staticInit(GraphicsDevice graphicsDevice, ref Matrix projection)
        {
            device = graphicsDevice;
            // Matrix is a struct, so this stores a copy; later changes to the caller's matrix need
            // setProjection.
            PROJECTION = projection;
        }

        public static void update(Matrix view, float totalSeconds)
        {
            VIEW = view;
        }

        public static void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
        }
    }
}
