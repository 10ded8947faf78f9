/*
 * Creates one walking character per loaded curve, then updates and draws them all.
 * Curve_Manager.Initialize must run first, since Initialize sizes the array from its count.
 */
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// The port's walking NPCs: one NPC_Character per curve of the level's Curves.txt.
    /// </summary>
    static class NPC_Handler
    {
        /// <summary>
        /// Empty until Initialize, so Update and Draw do nothing before then.
        /// </summary>
        static NPC_Character[] characters = new NPC_Character[0];
        static GraphicsDevice device;

        public static void Initialize(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
            characters = new NPC_Character[Curve_Manager.getNumberCurves()];
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i] = new NPC_Character(i);
            }
        }
        public static void Update()
        {
            foreach (NPC_Character character in characters)
            {
                character.Update();
            }
        }
        public static void Draw()
        {
            // NPC_Character sets every parameter of the shared cartoon effect but the camera
            Asset_Handler.cartoonEffect.Parameters["View"].SetValue(ParticleSystem.View);
            Asset_Handler.cartoonEffect.Parameters["Projection"].SetValue(ParticleSystem.Projection);
            // Opaque, depth-tested, back-face-culled and wrap-sampled state is set on every draw,
            // so whatever earlier passes left does not carry over.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            device.SamplerStates[0] = SamplerState.LinearWrap;
            foreach (NPC_Character character in characters)
            {
                character.Draw();
            }
        }
    }
}
