using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    /// <summary>
    /// Plays a RigidBodyAnimations animation one frame per update(); AnimEndFlag[0] turns true once its last
    /// frame has been shown (the last frame is then held).
    /// </summary>
    public class StaticModelAnimator
    {
        public bool[] AnimEndFlag;
        Vector3[] rotations;
        Vector3[] translations;
        Vector3[][] frameRotations;
        Vector3[][] frameTranslations;
        int frame;

        public StaticModelAnimator(int numBones)
        {
            AnimEndFlag = new bool[1];
            rotations = new Vector3[numBones];
            translations = new Vector3[numBones];
        }
        public void startAnimation((Vector3[][] Rotations, Vector3[][] Translations) animation)
        {
            frameRotations = animation.Rotations;
            frameTranslations = animation.Translations;
            resetAnimation();
        }
        public void resetAnimation()
        {
            frame = 0;
            AnimEndFlag[0] = false;
        }
        public void update()
        {
            if (frameRotations == null || frameRotations.Length == 0)
            {
                AnimEndFlag[0] = true;
                return;
            }
            for (int b = 0; b < rotations.Length; b++)
            {
                rotations[b] = frameRotations[frame][b];
                translations[b] = frameTranslations[frame][b];
            }
            if (frame == frameRotations.Length - 1)
            {
                AnimEndFlag[0] = true;
            }
            else
            {
                frame++;
            }
        }
        public Vector3[] getRotValues()
        {
            return rotations;
        }
        public Vector3[] getTransValues()
        {
            return translations;
        }
    }
}
