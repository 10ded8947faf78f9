/*
 * Exercises level curves, NPC rigid-body animation, sound cue playback and ship pickups against
 * the content files copied beside the tests. The pickup test is the one here that makes a graphics
 * device: NewGame builds a 64x64 MonoGame Game and creates its device at once, and the using block
 * disposes it. Sound_Handler and Robot_Handler are static and used by other test classes, so the
 * sound and pickup tests leave them in the state those classes need before they return.
 */
using System;
using System.Collections;
using System.Reflection;
using A_Dalrilin_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class LivingTests
    {
        /// <summary>
        /// Calling CreateDevice through the interface builds the device without running the game
        /// loop; the small back buffer keeps it cheap.
        /// </summary>
        static Game NewGame()
        {
            Game game = new Game();
            GraphicsDeviceManager manager = new GraphicsDeviceManager(game);
            manager.PreferredBackBufferWidth = 64;
            manager.PreferredBackBufferHeight = 64;
            ((IGraphicsDeviceManager)manager).CreateDevice();
            return game;
        }

        /// <summary>
        /// GetField on the runtime type finds that type's own instance fields, public or not;
        /// private fields declared only in a base class are not found this way.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void LevelCurvesAreReadFromTheWindowsStylePathEvaluatedByTAndWrap()
        {
            Curve_Manager.Initialize("./Content/Levels\\Terrain_1\\Curves.txt"); // as main.cs

            Assert.Equal(3, Curve_Manager.getNumberCurves());
            // Curve 0 is 363.04 long, so t = 463.04 is t = 100 plus one full length and must
            // evaluate to the same X.
            Assert.Equal(363.04f, Curve_Manager.MaxPosition(0), 3);
            Assert.Equal(new Vector3(407, 8.8f, 290), Curve_Manager.EvaluateCurve(0, 0));
            Assert.Equal(Curve_Manager.EvaluateCurve(0, 100).X, Curve_Manager.EvaluateCurve(0, 463.04f).X, 2);
        }

        [Fact]
        public void NpcAnimationPlaysItsFramesToTheEndFlag()
        {
            RigidBodyAnimations animations = new RigidBodyAnimations(2, @".\Content\Characters\Animations\npc_01villager.txt");
            StaticModelAnimator animator = new StaticModelAnimator(2);
            Assert.Equal(3, animations.getNumberAnimations());
            // Animation 2 of the villager file moves at speed 0.
            Assert.Equal(0, animations.getMovementSpeed(2));

            animator.startAnimation(animations.getAnimation(0));
            // Animation 0 runs 29 updates without its end flag; the 30th sets it and leaves the
            // animator holding frame 29's rotation.
            for (int i = 0; i < 29; i++)
            {
                animator.update();
                Assert.False(animator.AnimEndFlag[0]);
            }
            animator.update();
            Assert.True(animator.AnimEndFlag[0]);
            Assert.Equal(animations.getAnimation(0).Rotations[29][1], animator.getRotValues()[1]);

            // Resetting clears the end flag so the same animation can start again.
            animator.resetAnimation();
            Assert.False(animator.AnimEndFlag[0]);
        }

        [Fact]
        public void ACuePlaysLoopedOrOnceAtItsCategorysVolumeUntilStopped()
        {
            Sound_Handler.Initialize();
            Sound_Handler.setFXVolume(0.5f);
            Sound_Handler.setAMBVolume(0.25f);
            // The two cues' categories come from Cues.txt, so each takes the volume set for its
            // category just above: 0.25 for ambience, 0.5 for effects.
            Sound_Handler.Play("Ambient_Docked", SoundEmitterType.player, 1, Vector3.Zero);
            Sound_Handler.Play("Event_chest_pickup", SoundEmitterType.DEFAULT, 0, new Vector3(5, 0, 0));
            // Sound_Handler's private list of playing cues, in the order Play was called.
            IList playing = (IList)typeof(Sound_Handler).GetField("playing", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(2, playing.Count);
            // Cues.txt: the docked ambience is "amb" (looped), the pickup "fx" (once)
            SoundEffectInstance ambience = (SoundEffectInstance)Field(playing[0], "Instance");
            SoundEffectInstance pickup = (SoundEffectInstance)Field(playing[1], "Instance");
            Assert.Equal(new object[] { 0.25f, true, 0.5f, false }, new object[] { ambience.Volume, ambience.IsLooped, pickup.Volume, pickup.IsLooped });
            Sound_Handler.setFXVolume(0.75f); // the settings' Apply: sounds playing take the new volume
            Assert.Equal(new[] { 0.25f, 0.75f }, new[] { ambience.Volume, pickup.Volume });
            // Stopping the ambience leaves the pickup first in the list, although it is stopped
            // with the ambient emitter type while it was started as player.
            Sound_Handler.Stop("Ambient_Docked", AudioStopOptions.Immediate, 1, SoundEmitterType.ambient);
            Assert.Equal("Event_chest_pickup", Field(playing[0], "Cue"));
            // StopAll empties the list the test holds, which is the same list object Sound_Handler
            // keeps.
            Sound_Handler.StopAll();
            Assert.Empty(playing);
            // the other tests play their cues with no sound loaded: a disposed Game shuts MonoGame's audio down
            ((IDictionary)typeof(Sound_Handler).GetField("sounds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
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
                // The first item's tile and position: the ship is created on that very tile so the
                // next update finds it there.
                object item = ((Array)Field(pickups, "items")).GetValue(0);
                int tile = (int)item.GetType().GetField("Tile").GetValue(item);
                Vector3 where = (Vector3)item.GetType().GetField("Position").GetValue(item);
                Robot ship = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), tile, null, EnemyLookATType.PLAYER_SHIP, 0, tile);
                // Put in PlayerShip's private player field, the ship the pickups test against.
                typeof(PlayerShip).GetField("player", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ship);

                // Two frames on the same tile: the counts below show the item was taken and its
                // effect emitted just once, not on both frames.
                pickups.Update(tile, 0.02f);
                pickups.Update(tile, 0.02f);
                Robot_Handler.content = null;   // other tests load ships without a device

                Assert.Equal(4, Field(pickups, "NumberItems"));
                ParticleSystem effect = (ParticleSystem)typeof(shipPickUp).GetField("CollisionParticle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                IList particles = (IList)Field(effect, "particles");
                Assert.Equal(40, particles.Count);
                // Only X and Z are checked: the effect's height is left out of the test.
                Vector3 at = (Vector3)particles[0].GetType().GetField("Position").GetValue(particles[0]);
                Assert.Equal(where.X, at.X);
                Assert.Equal(where.Z, at.Z);
            }
        }
    }
}
