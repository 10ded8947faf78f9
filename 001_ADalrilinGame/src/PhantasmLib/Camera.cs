using System;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    /// <summary>
    /// Orbit camera: looks at a point from an offset turned by the accumulated yaw and scaled by the zoom.
    /// </summary>
    public class Camera
    {
        public static Vector3 Position;
        static Vector3 offset = new Vector3(0, 5, 12);
        float yaw;

        public Camera(Vector3 position)
        {
            Position = position;
            yaw = 0;
        }
        public static void setOffset(Vector3 newOffset)
        {
            offset = newOffset;
        }
        public static void incOffest(Vector3 delta)
        {
            offset += delta;
        }
        public Matrix update(float yawDelta, float zoom, Vector3 lookAt)
        {
            yaw += yawDelta;
            Vector3 arm = Vector3.Transform(offset, Matrix.CreateRotationY(yaw));
            Position = lookAt + arm * zoom;
            return Matrix.CreateLookAt(Position, lookAt, Vector3.Up);
        }
    }
}
