using System;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Enum of all the cannons avaiable in the game
    /// </summary>
    public enum CANNON
    {
        Cannon1,    //12lb crimean
        Cannon2,    //16lb masonic
        Cannon3,    //25lb great mortar cannon
        Cannon4,    //36lb long demi cannon
        Cannon5,    //48lb church cannon
        Cannon6,    //72lb culverin cannon
        Cannon7,    //25cal long barreled high meccanician
        Cannon8,    //26lb new louisiana gun
        Cannon9,    //30lb chicago rifled
        Cannon10,   //32lb spanish heavy cannon
        Cannon11,   //32lb long canyon cannon
        Cannon12,   //42lb long prussian cannon
        Cannon13,   //8inch cannon
        Cannon14,   //11inch cannon
        Cannon15,   //20inch heavy cannon
        Cannon16,   //cannon amsterdam heavy
        /// <summary>
        /// NONE comes last, so its value 16 equals the number of real cannons. Inserting a cannon
        /// before it raises that value.
        /// </summary>
        NONE
    }
}
