using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace PhantasmLib
{
    public static class Grid
    {
        static Random random = new Random();
        public static void StaticInit(ContentManager content, string file) { }
        public static Vector3 getTilePosition(int tile) { return Vector3.Zero; }
        public static int getNumberTiles() { return 0; }
        public static int TilePointCollision(Vector3 point) { return -1; }
        public static void setTileStatus(int tile, TileStatus status) { }
        public static int[] getBlockIDs(int tile) { return null; }
        public static int getRandomNonCollidingTile() { return 0; }
        public static int getRandomNonCollidingTile(int from, int to) { return 0; }
        public static Vector3 getRandomNonCollidingTilePosition(int from, int to) { return Vector3.Zero; }
        public static float Distance(int a, int b) { return 0; }
        public static bool TileModelCollision(ref BoundingBox box, int tile) { return false; }
        public static int GetRandomInt(int min, int max) { return random.Next(min, max); }
        public static void Draw(Matrix view, Matrix projection) { }
    }
}
