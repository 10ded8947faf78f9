/*
 * Declares the ship activity states, from idle and moving through firing to docking, and the
 * facings FRONT, LEFT and RIGHT, each with a moving variant, plus NONE.
 */
using PhantasmLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace A_Dalrilin_Game
{
    enum SHIPSTATUS
    {
        IDLE,
        MOVING,
        FIRING_CANON,
        FIRING_MAGIC,
        DOCKING,
        DOCKED,
        UNDOCKING
    }
    enum ORIENTATION
    {
        FRONT,
        FRONT_MOVE,
        LEFT,
        LEFT_MOVE,
        RIGHT,
        RIGHT_MOVE,
        NONE,
    }
}
