using Microsoft.Xna.Framework;

using PhantasmLib;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Wraps one Robot ship and forwards every call to it; the shown code assigns ship only in the
    /// constructor.
    /// </summary>
    class Merchant
    {
        Robot ship;
        
        public Merchant(string merchantName, int WorldID)
        {
            // Spawns on a random free tile, faces the player ship and is given the player's tile
            // at creation time.
            ship = new Robot(Robot_Handler.LoadLevelRobot(merchantName), Grid.getRandomNonCollidingTile(), null, EnemyLookATType.PLAYER_OBJECT, WorldID, PlayerShip.getTile());
            ship.setUseAltHealthBarTexture(HEALTHBAR_TEXTURETYPE.ENEMY);
        }

        //regular update
        public void Update(bool update)
        {
            ship.moveAI(true);
            ship.Update(update, Vector3.Zero, PlayerShip.getTile());
        }

        //updates when on a port
        public bool UpdateQuestUndertaken(bool update, uint DockIndex)
        {
            ship.moveAI(true);

            // Either condition ends this step; the port check runs only when player_Update returns
            // false.
            if (ship.player_Update(update, Vector3.Zero))
            {
                return true;
            }
            //else check for collision with port tile
            else if (Ports.isPortClose(ship.getTile(),DockIndex))
            {
                return true;
            }

            return false;
        }
        //returns the ship's AI status
        public string getAIStatus()
        {
            return ship.getAIStatus();
        }

        //calculates how much money you recieve/lose given the current helath
        public int calculateReward()
        {
            // Ratio of current to full health scaled to 0..100, e.g. 30 of 120 gives 25; the int
            // cast drops any fraction.
            return (int)(ship.getCurrentHealth() / ship.getHealth() * 100);
        }
        //re spawn ship closer to player if he's left the zone and is now back and it hasn't respawned yet
        public void ReSpawn()
        {
            ship.reSpawn(PlayerShip.getTile());
        }
        //update
        public void UpdateQuestCompleted(bool update)
        {            
            ship.moveAI(true);
            ship.player_Update(update, Vector3.Zero);
        }
        //has ship gotten within quest zone just in case it's been destroyed half way across the zone
        public bool CheckIfInRangeWithPlayerShip()
        {
            // Strict comparison, so a distance of exactly 5 counts as out of range.
            if (Grid.Distance(ship.getTile(), PlayerShip.getTile()) < 5f)
            {
                return true;
            }

            return false;
        }
        //has ship reached its destination port
        public bool hasReachedDestination()
        {
            // A destination tile of -1 is treated as arrival.
            if (ship.getDestinationTile() == -1)
            {
                return true;
            }

            return false;
        }
        //tile to drive to
        public void setDestination(int TileID)
        {
            // Safe to call every frame: the path is recalculated only when the target tile
            // changes.
            if (ship.getDestinationTile() != TileID)
            {
                ship.SetDestinationTile(TileID);
                ship.calculatePath();
            }
        }

        public Vector3 getPosition()
        {
            return ship.getPosition();
        }

        public BoundingBox getBB()
        {
            return ship.getGlobalBoundingBox();
        }
        public void setTile(int tile)
        {
            ship.setTile(tile);
        }
        public int getTile()
        {
            return ship.getTile();
        }

        // damage ship
        public void incrementHealth(float percentage)
        {
            // The fraction is scaled by getHealth(), e.g. 0.1 with getHealth() of 200 passes 20.
            ship.setHealth_increment(ship.getHealth() * percentage);
        }
        // player's ship is damaged than this function detects inputed damage from enemy ship and decreases health
        public void setHealth_increment(float inc)
        {
            ship.setHealth_increment(inc);
        }

        public void Draw()
        {
            ship.Draw(Graphics_Settings.ShaderTechnique);
        }

        public void DrawHealthBar()
        {
            ship.DrawHealthBar();
        }

        public void drawDecals()
        {
            ship.drawDecals();
        }

        public void DrawParticles()
        {
            ship.drawParticles();
        }

        //used to visualise path
        public void DrawPath()
        {
            ship.DrawPath();
        }

    }
}
