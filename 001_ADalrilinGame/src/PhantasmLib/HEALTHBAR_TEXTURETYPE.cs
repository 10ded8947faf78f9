/*
 * Selects which texture Robot.DrawHealthBar uses: the player's or the enemy's.
 */
namespace PhantasmLib
{
    public enum HEALTHBAR_TEXTURETYPE
    {
        PLAYER,
        ENEMY
    }
}
