using System;
using System.Collections;
using System.IO;
using System.Reflection;
using A_Dalrilin_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class LivingTests
    {
        static Game NewGame()
        {
            Game game = new Game();
            GraphicsDeviceManager manager = new GraphicsDeviceManager(game);
            manager.PreferredBackBufferWidth = 64;
            manager.PreferredBackBufferHeight = 64;
            ((IGraphicsDeviceManager)manager).CreateDevice();
            return game;
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void CurveIsReadFromWindowsStylePathEvaluatedByTAndWraps()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "1\n3\n0 0 0 0\n10 10 0 0\n20 0 0 0\n");
            Curve_Manager.Initialize(file.Replace('/', '\\'));

            Assert.Equal(1, Curve_Manager.getNumberCurves());
            Assert.Equal(20, Curve_Manager.MaxPosition(0));
            Assert.Equal(10, Curve_Manager.EvaluateCurve(0, 10).X, 3);
            Assert.Equal(Curve_Manager.EvaluateCurve(0, 5).X, Curve_Manager.EvaluateCurve(0, 25).X, 3);
            File.Delete(file);
        }

        [Fact]
        public void NpcAnimationPlaysItsFramesToTheEndFlag()
        {
            RigidBodyAnimations animations = new RigidBodyAnimations(2, @".\Content\Characters\Animations\npc_01villager.txt");
            StaticModelAnimator animator = new StaticModelAnimator(2);
            Assert.Equal(3, animations.getNumberAnimations());
            Assert.Equal(0, animations.getMovementSpeed(2));

            animator.startAnimation(animations.getAnimation(0));
            for (int i = 0; i < 29; i++)
            {
                animator.update();
                Assert.False(animator.AnimEndFlag[0]);
            }
            animator.update();
            Assert.True(animator.AnimEndFlag[0]);
            Assert.Equal(animations.getAnimation(0).Rotations[29][1], animator.getRotValues()[1]);

            animator.resetAnimation();
            Assert.False(animator.AnimEndFlag[0]);
        }

        [Fact]
        public void EveryCuePlayedIsMappedAndUnknownCuesAreIgnored()
        {
            var table = Sound_Handler.ReadCueTable("Content/Sounds/Cues.txt");
            for (int i = 1; i <= 16; i++)
            {
                Assert.Contains("Default_Cannon" + i, table.Keys);
                Assert.Contains("Default_Ammo" + i, table.Keys);
            }
            foreach (string cue in new[] { "Event_buy", "Event_sell", "Event_upgrade purchased", "Event_Victory",
                "Event_barrel_pickup", "Event_potion_pickup", "Event_chest_pickup", "Ambient_Docked" })
            {
                Assert.Contains(cue, table.Keys);
            }

            Sound_Handler.Initialize();
            Sound_Handler.Play("Ambient_Docked", SoundEmitterType.player, 1, Vector3.Zero);
            Sound_Handler.Play("Event_chest_pickup", SoundEmitterType.DEFAULT, 0, new Vector3(5, 0, 0));
            Sound_Handler.Play("no such cue", SoundEmitterType.other);
            Sound_Handler.update(Vector3.Zero);
            Sound_Handler.Stop("Ambient_Docked", Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate, 1, SoundEmitterType.ambient);
            Sound_Handler.StopAll();
            // the other tests play their cues with no sound loaded: a disposed Game shuts MonoGame's audio down
            ((System.Collections.IDictionary)typeof(Sound_Handler).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        }

        [Fact]
        public void CartoonEffectLoadsAndLightsTheTexture()
        {
            using (Game game = NewGame())
            {
                GraphicsDevice device = game.GraphicsDevice;
                Asset_Handler.StaticInit(device, game.Content, true);
                Asset_Handler.LoadGameAssets();
                Effect effect = Asset_Handler.cartoonEffect;

                Assert.NotNull(effect.Techniques["CreateShadowMap"]);
                Assert.Equal(16, Asset_Handler.getProjectileArrayIndex("cannon_17"));

                Texture2D white = new Texture2D(device, 1, 1);
                white.SetData(new[] { Color.White });
                effect.CurrentTechnique = effect.Techniques["DirectionalLight"];
                effect.Parameters["World"].SetValue(Matrix.Identity);
                effect.Parameters["View"].SetValue(Matrix.Identity);
                effect.Parameters["Projection"].SetValue(Matrix.Identity);
                effect.Parameters["lightEnable"].SetValue(true);
                effect.Parameters["amb"].SetValue(0.25f);
                effect.Parameters["enableTextureScroll"].SetValue(false);
                effect.Parameters["lightDir1"].SetValue(new Vector3(0, 0, -1));
                effect.Parameters["lightColor1"].SetValue(new Vector4(0.5f, 0.5f, 0.5f, 1));
                effect.Parameters["Texture"].SetValue(white);
                VertexPositionNormalTexture[] quad =
                {
                    new VertexPositionNormalTexture(new Vector3(-1, 1, 0.5f), Vector3.Backward, Vector2.Zero),
                    new VertexPositionNormalTexture(new Vector3(1, 1, 0.5f), Vector3.Backward, Vector2.Zero),
                    new VertexPositionNormalTexture(new Vector3(-1, -1, 0.5f), Vector3.Backward, Vector2.Zero),
                    new VertexPositionNormalTexture(new Vector3(1, -1, 0.5f), Vector3.Backward, Vector2.Zero)
                };
                device.Clear(Color.Black);
                device.RasterizerState = RasterizerState.CullNone;
                effect.CurrentTechnique.Passes[0].Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, quad, 0, 2);
                Color[] pixels = new Color[64 * 64];
                device.GetBackBufferData(pixels);

                // ambient 0.25 + facing light 1 x 0.5
                Assert.InRange(pixels[32 * 64 + 32].R, 189, 193);
            }
        }

        [Fact]
        public void SailingOntoAPickupPaysOnceAndPlaysThePickupEffectWhereItWas()
        {
            using (Game game = NewGame())
            {
                ContentManager content = new ContentManager(game.Services, "Content");
                Matrix projection = Matrix.Identity;
                ParticleSystemSettings.StaticInit(game.GraphicsDevice);
                Asset_Handler.StaticInit(game.GraphicsDevice, content, true);
                Grid.StaticInit(content, "Terrain_1.txt");
                Robot_Handler.staticInit(content);
                Inventory.Initialize();
                Alchemy.Initialize();
                shipPickUp.staticInit(content, ref projection);
                shipPickUp pickups = new shipPickUp();
                object item = ((Array)Field(pickups, "items")).GetValue(0);
                int tile = (int)item.GetType().GetField("Tile").GetValue(item);
                Vector3 where = (Vector3)item.GetType().GetField("Position").GetValue(item);
                Robot ship = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), tile, null, EnemyLookATType.PLAYER_SHIP, 0, tile);
                typeof(PlayerShip).GetField("player", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ship);

                pickups.Update(tile, 0.02f);
                pickups.Update(tile, 0.02f);
                Robot_Handler.content = null;   // other tests load ships without a device

                Assert.Equal(4, Field(pickups, "NumberItems"));
                ParticleSystem effect = (ParticleSystem)typeof(shipPickUp).GetField("CollisionParticle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                IList particles = (IList)Field(effect, "particles");
                Assert.Equal(40, particles.Count);
                Vector3 at = (Vector3)particles[0].GetType().GetField("Position").GetValue(particles[0]);
                Assert.Equal(where.X, at.X);
                Assert.Equal(where.Z, at.Z);
            }
        }
    }
}
