/*
 * Lists the game screens numbered from 0. MerchanntGuildVisitor shares DIALOGUE's value and pause
 * shares LEVEL_LOAD's value.
 */
namespace PhantasmLib
{
    public enum GameStates
    {
        SPLASH = 0,
        MAIN_MENU,
        MENU,
        GAMEPLAY,
        LEVEL_LOAD,
        LOAD_COMPLETE,
        DIALOGUE,
        GAME_OVER,
        INTRODUCTION,
        MerchanntGuildVisitor = DIALOGUE,
        pause = LEVEL_LOAD
    }
}
