using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public class Robot
    {
        public int externProjectileIndex;
        int tile;
        int destinationTile = -1;
        Vector3 position;
        float rotY;
        float health = 100;
        float currentHealth = 100;
        string aiStatus = "idle";

        public static void staticInit(GraphicsDevice device, ContentManager content, ref Matrix projection, bool debug)
        {
        }
        public static void staticUpdate(float elapsedSeconds, Matrix view)
        {
        }
        public static void setProjection(ref Matrix projection)
        {
        }
        public Robot(int definition, int startTile, object parent, EnemyLookATType lookAtType, int worldID, int playerTile)
        {
            tile = startTile;
            position = Grid.getTilePosition(startTile);
        }
        public int getTile() { return tile; }
        public void setTile(int newTile) { tile = newTile; position = Grid.getTilePosition(newTile); }
        public Vector3 getPosition() { return position; }
        public Vector3 getForward() { return Vector3.Transform(Vector3.Forward, Matrix.CreateRotationY(rotY)); }
        public Matrix getWorldMatrix() { return Matrix.CreateRotationY(rotY) * Matrix.CreateTranslation(position); }
        public BoundingBox getGlobalBoundingBox() { return new BoundingBox(position - new Vector3(1), position + new Vector3(1)); }
        public float getRootRotY() { return rotY; }
        public float getHealth() { return health; }
        public void setHealth(float amount) { health += amount; }
        public float getCurrentHealth() { return currentHealth; }
        public void setCurrentHealth(float value) { currentHealth = MathHelper.Clamp(value, 0, health); }
        public void setHealth_increment(float amount) { currentHealth = MathHelper.Clamp(currentHealth + amount, 0, health); }
        public bool player_Update(bool update, Vector3 target) { return true; }
        public void Update(bool update, Vector3 target, int playerTile) { }
        public bool moveAI(bool update) { return true; }
        public bool moveAI() { return moveAI(true); }
        public void SetDestinationTile(int destination) { destinationTile = destination; }
        public void calculatePath() { }
        public int getDestinationTile() { return destinationTile; }
        public bool lookAT(Vector3 target) { return true; }
        public void startAnimation(string name, Vector3 target) { }
        public void restartAnimation() { }
        public void setAIStatus(string status) { aiStatus = status; }
        public string getAIStatus() { return aiStatus; }
        public bool hasProjectiles() { return false; }
        public float CollisionDetection(BoundingBox box) { return 0; }
        public Vector3 CheckProjectileCollided(int projectileIndex) { return new Vector3(float.MaxValue); }
        public void setAdditionSpeed(float speed) { }
        public void setAdditionSpeed_Upgrade(float speed) { }
        public bool getAddiTionalSpeed_upgradeSet() { return false; }
        public void setUseAltHealthBarTexture(HEALTHBAR_TEXTURETYPE type) { }
        public void reSpawn(int playerTile) { }
        public void Draw(string technique) { }
        public void DrawHealthBar() { }
        public void drawDecals() { }
        public void drawParticles() { }
        public void drawProjectiles() { }
        public void DrawPath() { }
    }
}
