/*
 * Tests Grid path-finding and tile geometry, along with Robot sailing, attacking and health. Each
 * test loads a small hand-made grid and builds ships from the player ship definition. Each
 * simulated frame calls Robot.staticUpdate with a thirtieth of a second before the ship's own
 * update. Grid and ship data are static, so each test reloads them first.
 */
using Microsoft.Xna.Framework;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class WorldTests
    {
        // 4x3 tiles of 5 units: tile 5 (row 1, col 1) and tile 6 are blocked; the game's projectile data and its
        // ship data without models (other tests leave a content manager behind)
        internal static void LoadSmallGrid()
        {
            // Tiles are numbered row × 4 + column, so the two '#' in row 1 are tiles 5 and 6. The
            // grid spans 20 units in x and 15 in z.
            Grid.LoadLines(new[] { "4 3 5 0 0", "....", ".##.", "...." });
            Robot_Handler.staticInit(null);
            Projectiles.StaticInit(null, new BlankContent());
        }

        /// <summary>
        /// The tile is passed twice: as the start tile and as the last constructor argument.
        /// </summary>
        internal static Robot NewShip(int tile)
        {
            return new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), tile, null, EnemyLookATType.PLAYER_SHIP, 0, tile);
        }

        [Fact]
        public void ClickedShipSailsRoundBlockedTilesAndArrives()
        {
            LoadSmallGrid();
            Robot ship = NewShip(1);
            // Tile 9 is row 2, column 1, straight below tile 1, so the direct line crosses blocked
            // tile 5 and the path must go round it.
            ship.SetDestinationTile(9);
            ship.calculatePath();
            bool arrived = false;
            // The loop is capped at 300 frames, which is ten simulated seconds.
            for (int frame = 0; frame < 300 && !arrived; frame++)
            {
                Robot.staticUpdate(1f / 30f, Matrix.Identity);
                arrived = ship.moveAI(true);
                int tile = Grid.TilePointCollision(ship.getPosition());
                Assert.True(tile != 5 && tile != 6, "sailed over a blocked tile");
            }
            Assert.True(arrived);
            Assert.Equal(9, ship.getTile());
            // On arrival the destination is reset to -1.
            Assert.Equal(-1, ship.getDestinationTile());
            Assert.True(ship.lookAT(Grid.getTilePosition(9)));
        }

        [Fact]
        public void ClickOnBlockedOrNoTileDoesNotMove()
        {
            LoadSmallGrid();
            Robot ship = NewShip(0);
            // A blocked tile and -1 (no tile) both make moveAI report done at once, and the ship
            // stays on tile 0's centre.
            foreach (int target in new[] { 5, -1 })
            {
                ship.SetDestinationTile(target);
                ship.calculatePath();
                Robot.staticUpdate(1f / 30f, Matrix.Identity);
                Assert.True(ship.moveAI(true));
                Assert.Equal(Grid.getTilePosition(0), ship.getPosition());
            }
            // x = -1 lies left of the grid, so no tile is found.
            Assert.Equal(-1, Grid.TilePointCollision(new Vector3(-1, 0, 2)));
        }

        [Fact]
        public void AttackAnimationEndsButSailingDoesNot()
        {
            LoadSmallGrid();
            Robot ship = NewShip(0);
            ship.SetDestinationTile(11);
            ship.calculatePath();
            ship.setAIStatus("move");
            for (int frame = 0; frame < 10; frame++)
            {
                Robot.staticUpdate(1f / 30f, Matrix.Identity);
                // While sailing towards tile 11, player_Update keeps returning false.
                Assert.False(ship.player_Update(true, Vector3.Zero));
            }
            ship.setAIStatus("attackf");
            Vector3 target = Grid.getTilePosition(3);
            int frames = 0;
            bool ended = false;
            bool struck = false;
            while (!ended && frames < 100)
            {
                Robot.staticUpdate(1f / 30f, Matrix.Identity);
                // The attack animation is restarted every frame. The loop ends when player_Update
                // returns true or after 100 frames.
                ship.startAnimation("attackf", Vector3.Zero);
                ended = ship.player_Update(true, target);
                // The projectile's collision point must at some frame equal tile 3's centre.
                struck |= ship.CheckProjectileCollided(ship.externProjectileIndex) == target;
                frames++;
            }
            Assert.InRange(frames, 20, 40);
            Assert.True(struck);
            Assert.False(ship.hasProjectiles());
            // After the attack, the reported point is more than 10000 units away, far outside this
            // 20 × 15 grid.
            Assert.True(ship.CheckProjectileCollided(ship.externProjectileIndex).Length() > 10000);
        }

        [Fact]
        public void RandomTileStaysInReversedClampedRangeOnWater()
        {
            LoadSmallGrid();
            for (int i = 0; i < 50; i++)
            {
                // The bounds are given high then low, and the result still falls in 3 to 8 and
                // never on blocked tiles 5 or 6. A range of -10 to 0 only yields 0.
                int tile = Grid.getRandomNonCollidingTile(8, 3);
                Assert.InRange(tile, 3, 8);
                Assert.True(tile != 5 && tile != 6);
                Assert.InRange(Grid.getRandomNonCollidingTile(-10, 0), 0, 0);
            }
        }

        [Fact]
        public void BlockIdsListOtherShipsNearbyElseNull()
        {
            LoadSmallGrid();
            Robot player = NewShip(0);
            Assert.Null(Grid.getBlockIDs(0));
            Robot enemy = NewShip(3);
            // The enemy on tile 3 shares row 0 with the player on tile 0 and is listed. Once its
            // health is 0 it is no longer listed.
            Assert.Equal(new[] { 3 }, Grid.getBlockIDs(0));
            enemy.setCurrentHealth(0);
            Assert.Null(Grid.getBlockIDs(0));
            Assert.Null(Grid.getBlockIDs(-1));
        }

        [Fact]
        public void TileGeometry()
        {
            LoadSmallGrid();
            Assert.Equal(new Vector3(7.5f, 0, 2.5f), Grid.getTilePosition(1));
            // x 19 gives column 3 and z 9 gives row 1, so the tile is 1 × 4 + 3 = 7.
            Assert.Equal(7, Grid.TilePointCollision(new Vector3(19, 0, 9)));
            Assert.Equal(3f, Grid.Distance(0, 3));
            // Tile 11 is row 2, column 3, so the distance is √(3² + 2²) = √13 ≈ 3.606 tiles.
            Assert.Equal(3.606f, Grid.Distance(0, 11), 3);
            Assert.True(Grid.Distance(0, -1) > 10);
            // The box spans x 6–9 and z 1–4, inside tile 1 (x 5–10, z 0–5) and away from tile 3 (x
            // 15–20).
            BoundingBox box = new BoundingBox(new Vector3(6, -1, 1), new Vector3(9, 1, 4));
            Assert.True(Grid.TileModelCollision(ref box, 1));
            Assert.False(Grid.TileModelCollision(ref box, 3));
        }

        [Fact]
        public void SetHealthRaisesMaximumAndCurrentHealthIsClamped()
        {
            LoadSmallGrid();
            Robot ship = NewShip(0);
            ship.setHealth(ship.getHealth() / 2);
            Assert.Equal(150f, ship.getHealth());
            // Raising the maximum leaves current health at 100. Setting it above the maximum
            // clamps to 150, and a large negative increment stops at 0.
            Assert.Equal(100f, ship.getCurrentHealth());
            ship.setCurrentHealth(100000f);
            Assert.Equal(150f, ship.getCurrentHealth());
            ship.setHealth_increment(-1000f);
            Assert.Equal(0f, ship.getCurrentHealth());
        }

        [Fact]
        public void EveryShipTheGameNamesHasADefinition()
        {
            Robot_Handler.staticInit(null);
            foreach (string kind in new[] { "pirateship", "fairy", "noah", "ghostship" })
            {
                for (int tier = 1; tier <= 3; tier++)
                {
                    // Every ship kind resolves at all three tiers.
                    Assert.NotEqual(-1, Robot_Handler.LoadLevelRobot("slam_0" + tier + kind));
                }
            }
            Assert.Equal(100f, Robot_Handler.getDefinition(Robot_Handler.LoadLevelRobot("slam_01playership")).maxHealth);
            Assert.Equal(8022, Robot_Handler.getDefinition(Robot_Handler.LoadLevelRobot("slam_02ghostship")).modelID);
        }
    }
}
