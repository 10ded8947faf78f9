/*
 * Declares the rendering data for a non-player character (model, texture, rigid-body animations
 * and bone count) and an enum naming four such characters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    struct NPCPacket
    {
        //rendering details of object
        public Model _model;
        public Texture2D _texture_d;
        public RigidBodyAnimations Animations;
        public int NumBones;
    }
    enum NPC
    {
        MERCHANT1,
        MERCHANT2,
        VILLAGER1,
        VILLAGER2
    }
}
