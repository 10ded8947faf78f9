using System.Collections.Generic;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// List of all items in the game
    /// </summary>
    public enum TRADE_ITEM
    {
        //standard items
        beads,
        silk,
        cacao,
        timber,
        papyrus,
        musk,
        turqoise,
        myrrh,
        porcelain,
        ivory,

        //Precious items
        ruby,
        emerald,
        sapphire,
        lapis,
        tigers_eye,
        pearl,
        /// <summary>
        /// NONE is last. Port_Items sets price ranges only for the ten standard items.
        /// </summary>
        NONE
    }
}
