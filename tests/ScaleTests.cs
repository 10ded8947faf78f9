using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class ScaleTests
    {
        // PlayerShip's level start: offset (0,5,12), zoom 15; the camera sits at lookAt + offset * zoom
        [Fact]
        public void CameraSitsAtTheOffsetTimesTheZoom()
        {
            Camera camera = new Camera(Vector3.Zero);
            // The offset and Position are static, so they are shared by every Camera and carry
            // over between tests.
            Camera.setOffset(new Vector3(0, 5, 12));
            Vector3 lookAt = new Vector3(100, 0, 200);

            Matrix view = camera.update(0, 15, lookAt);

            // Offset (0,5,12) times zoom 15 is (0,75,180), added to the point looked at.
            Assert.Equal(lookAt + new Vector3(0, 75, 180), Camera.Position);
            Assert.Equal(Matrix.CreateLookAt(Camera.Position, lookAt, Vector3.Up), view);
            Camera.incOffest(new Vector3(0, 4.5f, 0));   // zoomed out by PlayerShip.CameraZoom to 19.5, its last step below 20
            camera.update(0, 19.5f, lookAt);
            // The offset is now (0,9.5,12), so at zoom 19.5 the camera sits (0,185.25,234) from
            // lookAt.
            Assert.Equal(lookAt + new Vector3(0, 9.5f, 12) * 19.5f, Camera.Position);
        }

        // the ship's box reaches its own tile of the level's grid but not the next one (a pickup is taken by sailing onto it)
        [Fact]
        public void ShipBoxStaysWithinReachOfItsOwnTile()
        {
            using (Game game = new Game())
            {
                GraphicsDeviceManager manager = new GraphicsDeviceManager(game);
                ((IGraphicsDeviceManager)manager).CreateDevice();
                ContentManager content = new ContentManager(game.Services, "Content");
                Grid.StaticInit(content, "Terrain_1.txt");
                Robot_Handler.staticInit(content);
                Robot ship = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), 2030, null, EnemyLookATType.PLAYER_SHIP, 0, 2030);
                Robot_Handler.content = null;   // other tests load ships without a device
                BoundingBox box = ship.getGlobalBoundingBox();

                Assert.Equal(20, Grid.getTileSize());
                // At most one 20-unit tile wide, so the box cannot span two tiles.
                Assert.InRange(box.Max.X - box.Min.X, 10, 20);
                Assert.True(Grid.TileModelCollision(ref box, 2030));
                // 2031 and 2030 + 60 are other tiles of the level, and the box must reach neither.
                Assert.False(Grid.TileModelCollision(ref box, 2031));
                Assert.False(Grid.TileModelCollision(ref box, 2030 + 60));
            }
        }
    }
}
