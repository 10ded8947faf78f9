using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    public static class Curve_Manager
    {
        public static void Initialize(string file) { }
        public static Vector3 EvaluateCurve(int curve, float position) { return Vector3.Zero; }
        public static float MaxPosition(int curve) { return 0; }
    }
}
