/*
 * Names the states a quest can be in, including cancellation.
 */
namespace A_Dalrilin_Game
{
    enum QUEST_STATUS
    {
        NONE,
        OFFERING,
        UNDERTAKEN,
        COMPLETED,
        CANCELLED
    }
}
