using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace PhantasmLib
{
    public static class EnemyManager
    {
        public static float elapsedTime;
        public static int LastKilledEnemyModelID = -1;

        public static void StaticInit(bool a, bool b) { }
        public static void UpdateGameVariables() { }
        public static float update(bool update, Vector3 targetPosition, BoundingBox targetBox, int targetTile, bool b) { return 0; }
        public static void draw() { }
        public static void DrawDecals() { }
        public static void DrawParticlesAndProjectiles() { }
        public static void Save(ref StreamWriter sw) { sw.WriteLine(0); sw.WriteLine(0); sw.WriteLine(0); }
        public static void Load(ref StreamReader sr, int playerTile) { sr.ReadLine(); sr.ReadLine(); sr.ReadLine(); }
        public static void AddRobot(int definition, int tile, EnemyLookATType lookAtType, int playerTile) { }
        public static void removeALLRobots() { }
        public static int getNumberofRobots(int modelID) { return 0; }
        public static int getNumberOfEnemies() { return 0; }
        public static int getNumberOfEneKilled() { return 0; }
        public static bool isNumberEnemyKilled10() { return false; }
        public static IList<BoundingBox> getRobotBoundingBoxes() { return new List<BoundingBox>(); }
        public static void updateEnemyHealth(EnemyType type, int index, float delta) { }
        public static int[] getEnemiesInRange(Vector3 position, float radius) { return null; }
        public static void updateEnemyHealthDistanceFromCollision(Vector3 position, float radius, float delta) { }
        public static void SetAttackAnotherEnemyFlag(Vector3 position, float radius) { }
        public static void SetBlindRobot(Vector3 position, float radius) { }
        public static void SetUpdateFlag(Vector3 position, float radius) { }
        public static void SetSlowlyDieRobots(Vector3 position, float radius) { }
        public static void KillRandomEnemies(int count) { }
    }
}
