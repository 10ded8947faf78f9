/*
 * Steps through one animation's keyframes, one frame per update call, and copies the current
 * frame's bone values into arrays that callers read through getRotValues and getTransValues.
 * startAnimation sets the frames, and resetAnimation rewinds to frame 0. With three frames, the
 * third update copies frame 2 and sets the flag, and every later update copies frame 2 again.
 */
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    // plays an animation a frame an update(); AnimEndFlag[0] is set at its last frame, which is then held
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
        public void startAnimation(AnimationFrames animation)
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
            // If no animation has been started, or it has no frames, the flag is set at once and
            // the bone values stay as they were.
            if (frameRotations == null || frameRotations.Length == 0)
            {
                AnimEndFlag[0] = true;
                return;
            }
            // Each frame must hold at least numBones entries, or this indexing throws.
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
        /// <summary>
        /// The same arrays are returned every time and are overwritten in place by the next update.
        /// </summary>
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
