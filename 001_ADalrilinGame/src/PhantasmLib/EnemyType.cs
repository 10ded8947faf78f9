/*
 * Has the single value NONE, which updateEnemyHealth receives but does not read.
 */
namespace PhantasmLib
{
    public enum EnemyType
    {
        NONE
    }
}
