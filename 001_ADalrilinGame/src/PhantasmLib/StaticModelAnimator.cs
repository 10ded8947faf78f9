using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    public class StaticModelAnimator
    {
        public bool[] AnimEndFlag;
        Vector3[] rotations;
        Vector3[] translations;
        public StaticModelAnimator(int numBones) { AnimEndFlag = new bool[1]; rotations = new Vector3[numBones]; translations = new Vector3[numBones]; }
        public void startAnimation(int animation) { }
        public void resetAnimation() { }
        public void update() { }
        public Vector3[] getRotValues() { return rotations; }
        public Vector3[] getTransValues() { return translations; }
    }
}
