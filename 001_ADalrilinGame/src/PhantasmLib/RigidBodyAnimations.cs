using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    public class RigidBodyAnimations
    {
        public RigidBodyAnimations(int numBones, string file) { }
        public int getNumberAnimations() { return 1; }
        public int getAnimation(int index) { return index; }
        public float getMovementSpeed(int index) { return 0; }
        public Matrix getInitialBoneTransform(int bone) { return Matrix.Identity; }
    }
}
