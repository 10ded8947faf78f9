using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    public class ParticleNode
    {
        public ParticleNode(string name, Matrix world) { }
        public void Update(float elapsed, Matrix world) { }
        public void Draw() { }
    }
}
