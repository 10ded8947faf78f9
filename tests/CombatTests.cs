/*
 * Xunit tests that drive the game's static EnemyManager, Robot and Grid one 1/30 s frame at a time
 * and check shots, enemy fire, kill counting, range queries, saving and freezing. Each test starts
 * with Setup, which reloads WorldTests' small grid and resets EnemyManager through StaticInit.
 * This matters because that state is static and shared by all tests, which the assembly attribute
 * in BlankContent runs one at a time. Step runs one enemy frame and returns what
 * EnemyManager.update reports for it.
 */
using System.IO;
using Microsoft.Xna.Framework;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class CombatTests
    {
        /// <summary>
        /// One step is a 30 fps frame, so 40 frames are about 1.33 s and 360 frames are 12 s.
        /// </summary>
        const float Frame = 1f / 30f;

        // the small grid and data of WorldTests, no enemies
        static void Setup()
        {
            WorldTests.LoadSmallGrid();
            EnemyManager.StaticInit(false, false);
        }

        static void AddEnemy(string name, int tile)
        {
            EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(name), tile, EnemyLookATType.PLAYER_OBJECT, 0);
        }

        /// <summary>
        /// The value returned is what EnemyFireInRangeReturnsTheTargetsDamage reads as the target's
        /// health change for the frame, so it must be zero or negative.
        /// </summary>
        static float Step(Vector3 target, BoundingBox box, int tile)
        {
            Robot.staticUpdate(Frame, Matrix.Identity);
            EnemyManager.elapsedTime = Frame;
            EnemyManager.UpdateGameVariables();
            return EnemyManager.update(true, target, box, tile, false);
        }

        [Fact]
        public void PlayerShotHitsEnemyOnceAndIsConsumed()
        {
            Setup();
            AddEnemy("slam_01pirateship", 3);
            Robot player = WorldTests.NewShip(0);
            player.setAIStatus("attackf");
            Vector3 target = Grid.getTilePosition(3);
            int hits = 0;
            // The player fires at tile 3 for 40 frames, and the test requires exactly one hit.
            // Once a shot hits it must be gone, so it cannot be counted again in a later frame.
            for (int frame = 0; frame < 40; frame++)
            {
                Robot.staticUpdate(Frame, Matrix.Identity);
                player.player_Update(true, target);
                float damage = player.CollisionDetection(EnemyManager.getRobotBoundingBoxes()[0]);
                if (damage > 0)
                {
                    hits++;
                    Assert.Equal(10f, damage); // the player's 10 times cannon_1's 1.0
                    Assert.False(player.hasProjectiles());
                    // The recorded collision point must lie inside or on the enemy's box.
                    Assert.True(EnemyManager.getRobotBoundingBoxes()[0].Contains(player.CheckProjectileCollided(player.externProjectileIndex)) != ContainmentType.Disjoint);
                    EnemyManager.updateEnemyHealth(EnemyType.NONE, 0, -damage);
                }
            }
            // The three health changes add up to 60. After the 10 from the hit, taking 49 must
            // leave the enemy alive, and 1 more must remove it.
            Assert.Equal(1, hits);
            EnemyManager.updateEnemyHealth(EnemyType.NONE, 0, -49f);
            Assert.Equal(1, EnemyManager.getNumberOfEnemies());
            EnemyManager.updateEnemyHealth(EnemyType.NONE, 0, -1f);
            Assert.Equal(0, EnemyManager.getNumberOfEnemies());
        }

        [Fact]
        public void EnemyFireInRangeReturnsTheTargetsDamage()
        {
            Setup();
            AddEnemy("slam_01pirateship", 3);
            Vector3 target = Grid.getTilePosition(0);
            // The box reaches 2 units from tile 0's centre on every axis.
            BoundingBox box = new BoundingBox(target - new Vector3(2), target + new Vector3(2));
            float first = 0;
            float total = 0;
            for (int frame = 0; frame < 360; frame++)
            {
                float delta = Step(target, box, 0);
                Assert.True(delta <= 0);
                // Zero deltas leave first at 0, so it ends up holding the first nonzero delta.
                first = first == 0 ? delta : first;
                total += delta;
            }
            Assert.Equal(-4f, first); // slam_01pirateship's 4 times cannon_1's 1.0
            // Over 12 s at least two shots of 4 must land.
            Assert.True(total <= -8f);
        }

        [Fact]
        public void KillsSetLastKilledModelIdOneAFrameAndCount()
        {
            Setup();
            for (int i = 0; i < 10; i++)
            {
                AddEnemy("slam_02pirateship", 3);
            }
            // The kill total is not assumed to be zero, so every count check below is taken
            // relative to it.
            int killed = EnemyManager.getNumberOfEneKilled(); // the game's running total
            EnemyManager.updateEnemyHealth(EnemyType.NONE, 0, -1000f);
            Assert.Equal(1022, EnemyManager.LastKilledEnemyModelID);
            // The flag is expected exactly when the new total is a multiple of 10. For example, 19
            // kills before the first one give 20 % 10 == 0, so the flag is expected.
            Assert.Equal((killed + 1) % 10 == 0, EnemyManager.isNumberEnemyKilled10());
            EnemyManager.LastKilledEnemyModelID = -1;
            EnemyManager.KillRandomEnemies(9);
            Assert.True(EnemyManager.isNumberEnemyKilled10());
            Assert.Equal(killed + 10, EnemyManager.getNumberOfEneKilled());
            Assert.Equal(0, EnemyManager.getNumberofRobots(1022));
            int drops = 0;
            // The nine kills must report model ID 1022 on nine separate frames, one per frame. The
            // 12 frames leave three frames to spare.
            for (int frame = 0; frame < 12; frame++)
            {
                if (EnemyManager.LastKilledEnemyModelID == 1022)
                {
                    drops++;
                }
                EnemyManager.LastKilledEnemyModelID = -1; // as PlayerShip does after the drops
                EnemyManager.update(true, Vector3.Zero, new BoundingBox(), 0, false);
            }
            Assert.Equal(9, drops);
            Assert.False(EnemyManager.isNumberEnemyKilled10());
        }

        [Fact]
        public void EnemiesInRangeAreModelIdsOrNull()
        {
            Setup();
            AddEnemy("slam_01ghostship", 0);
            AddEnemy("slam_03ghostship", 3);
            Assert.Equal(new[] { 8021 }, EnemyManager.getEnemiesInRange(Grid.getTilePosition(0), 5));
            Assert.Equal(new[] { 8021, 8023 }, EnemyManager.getEnemiesInRange(Grid.getTilePosition(0), 100));
            // A point with no enemy in range must give null rather than an empty array.
            Assert.Null(EnemyManager.getEnemiesInRange(new Vector3(1000, 0, 1000), 100));
        }

        [Fact]
        public void SaveAndLoadReadBackWhatWasWrittenIncludingTheNewZoneFile()
        {
            Setup();
            // A zone file of three zeros loads with no enemies.
            StreamReader zone = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("0\n0\n0\n")));
            EnemyManager.Load(ref zone, 0);
            Assert.Equal(0, EnemyManager.getNumberOfEnemies());
            AddEnemy("slam_01fairy", 0);
            AddEnemy("slam_02noah", 3);
            AddEnemy("slam_03pirateship", 9);
            EnemyManager.updateEnemyHealth(EnemyType.NONE, 2, -1000f);
            EnemyManager.updateEnemyHealth(EnemyType.NONE, 0, -30.5f);
            EnemyManager.SetSlowlyDieRobots(Grid.getTilePosition(3), 1);
            string saved = Save();
            // Each enemy line holds a name, a tile and a last field. For slam_01fairy that field
            // is 49.5 after the 30.5 taken, so it started at 80. slam_03pirateship was killed and
            // is absent.
            Assert.Equal("2\n0\n1\nslam_02noah 3 150\nslam_01fairy 0 49.5\n", saved);
            int killed = EnemyManager.getNumberOfEneKilled();
            // After the reset and reload, the kill count must be unchanged and a second save must
            // give the same text.
            EnemyManager.StaticInit(false, false);
            StreamReader reader = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(saved)));
            EnemyManager.Load(ref reader, 0);
            Assert.Equal(killed, EnemyManager.getNumberOfEneKilled());
            Assert.Equal(saved, Save());
        }

        static string Save()
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            // Without this, StreamWriter ends lines with Environment.NewLine, which is "\r\n" on
            // Windows and would not match the expected text.
            writer.NewLine = "\n";
            EnemyManager.Save(ref writer);
            writer.Flush();
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        [Fact]
        public void FreezeActsOnlyWithinItsRadiusAndNotAtTheNoImpactPoint()
        {
            Setup();
            // This replaces the grid with a single row of 12 tiles.
            Grid.LoadLines(new[] { "12 1 5 0 0", "............" });
            AddEnemy("slam_01pirateship", 0);
            AddEnemy("slam_01pirateship", 11);
            Robot idle = WorldTests.NewShip(6);
            // A freeze at the idle ship's projectile point, even with a radius of 100000, must
            // have no effect. Otherwise the enemy at tile 11 would stop too.
            EnemyManager.SetUpdateFlag(idle.CheckProjectileCollided(0), 100000f);
            EnemyManager.SetUpdateFlag(Grid.getTilePosition(0), 10f);
            Vector3 target = Grid.getTilePosition(6);
            for (int frame = 0; frame < 60; frame++)
            {
                Step(target, new BoundingBox(target, target), 6);
            }
            Assert.Equal(Grid.getTilePosition(0), EnemyManager.getRobotBoundingBoxes()[0].Center());
            // The enemy outside the 10-unit freeze at tile 0 must have moved more than 5 units
            // toward the target in X.
            Assert.True(EnemyManager.getRobotBoundingBoxes()[1].Center().X < Grid.getTilePosition(11).X - 5);
        }
    }

    static class BoxExtensions
    {
        /// <summary>
        /// For a box whose corners are both the same point, the centre is that point.
        /// </summary>
        internal static Vector3 Center(this BoundingBox box)
        {
            return (box.Min + box.Max) / 2;
        }
    }
}
