/*
 * Lists the targets a robot can look at. EnemyManager.Load passes PLAYER_OBJECT.
 */
namespace PhantasmLib
{
    public enum EnemyLookATType
    {
        PLAYER_SHIP,
        PLAYER_OBJECT
    }
}
