using System;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Enum of all the magic spells avaiable in the game
    /// </summary>
    public enum MAGIC
    {
        Magic1,
        Magic2,
        Magic3,
        Magic4,
        Magic5,
        Magic6,
        Magic7,
        Magic8,
        Magic9,
        Magic10,
        Magic11,
        Magic12,
        Magic13,
        Magic14,
        Magic15,
        Magic16,
        /// <summary>
        /// NONE is last, value 16, one past the sixteen spells.
        /// </summary>
        NONE
    }
}
