// Stand-in for the XNA Bloom sample's BloomComponent (its HLSL shaders cannot be compiled here), blurring with SpriteBatch
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace A_Dalrilin_Game
{
    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings Settings = BloomSettings.PresetSettings[0];
        SpriteBatch spriteBatch;
        RenderTarget2D sceneTarget;
        RenderTarget2D[] blurTargets;
        Texture2D white;
        // bloom + base * (1 - bloom), as the sample's combine shader does
        static readonly BlendState screen = new BlendState
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.InverseSourceColor
        };
        static readonly BlendState subtract = new BlendState
        {
            ColorBlendFunction = BlendFunction.ReverseSubtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One
        };

        public BloomComponent(Game game)
            : base(game)
        {
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            white = new Texture2D(GraphicsDevice, 1, 1);
            white.SetData(new[] { Color.White });
            MakeScreenTargets();
        }
        public void MakeScreenTargets()
        {
            if (GraphicsDevice == null)
            {
                return;
            }
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            sceneTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, pp.DepthStencilFormat);
            blurTargets = new RenderTarget2D[4];
            for (int i = 0; i < blurTargets.Length; i++)
            {
                int divisor = 2 << i;
                blurTargets[i] = new RenderTarget2D(GraphicsDevice, System.Math.Max(1, pp.BackBufferWidth / divisor), System.Math.Max(1, pp.BackBufferHeight / divisor));
            }
        }
        public void BeginDraw()
        {
            if (Visible && sceneTarget != null)
            {
                GraphicsDevice.SetRenderTarget(sceneTarget);
            }
        }
        public override void Draw(GameTime gameTime)
        {
            if (sceneTarget == null || GraphicsDevice.GetRenderTargets().Length == 0)
            {
                return;
            }
            // Down-sample the scene a few times; the smallest copy, scaled up, is the blur.
            Texture2D source = sceneTarget;
            // Here BlurAmount only sets how many halvings are made: 4 gives 1 + 2 = 3 copies, down
            // to an eighth of the screen. The sample blurs with a Gaussian shader instead, and
            // this code reads neither BloomSaturation nor BaseSaturation.
            int steps = 1 + (int)MathHelper.Clamp(Settings.BlurAmount / 2, 0, blurTargets.Length - 1);
            for (int i = 0; i < steps; i++)
            {
                GraphicsDevice.SetRenderTarget(blurTargets[i]);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, null, null);
                spriteBatch.Draw(source, new Rectangle(0, 0, blurTargets[i].Width, blurTargets[i].Height), Color.White);
                spriteBatch.End();
                if (i == 0)
                {
                    // keep only what is brighter than the threshold
                    spriteBatch.Begin(SpriteSortMode.Immediate, subtract);
                    // Subtracting the threshold only clips the colours; the sample's extract
                    // shader also rescales by 1 - threshold.
                    spriteBatch.Draw(white, new Rectangle(0, 0, blurTargets[0].Width, blurTargets[0].Height), new Color(new Vector3(Settings.BloomThreshold)));
                    spriteBatch.End();
                }
                source = blurTargets[i];
            }
            GraphicsDevice.SetRenderTarget(null);
            Rectangle bounds = new Rectangle(0, 0, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, null, null);
            spriteBatch.Draw(sceneTarget, bounds, Color.White * Settings.BaseIntensity);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, screen, SamplerState.LinearClamp, null, null);
            spriteBatch.Draw(source, bounds, Color.White * Settings.BloomIntensity);
            spriteBatch.End();
        }
    }
}
