using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    /// <summary>
    /// A named particle effect (ParticleSystemSettings) emitted where a world matrix is, e.g. a spell around the ship.
    /// </summary>
    public class ParticleNode
    {
        ParticleSystem system;

        public ParticleNode(string name, Matrix world)
        {
            system = new ParticleSystem(Asset_Handler.getParticleIndexFromName(name));
        }
        public void Update(float elapsed, Matrix world)
        {
            system.Update(elapsed, world.Translation);
        }
        public void Draw()
        {
            system.Draw();
        }
    }
}
