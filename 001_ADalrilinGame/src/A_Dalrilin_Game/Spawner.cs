/*
 * Keeps the world stocked with enemy ships of three types chosen per zone, each type on its own
 * repeating timer. StaticInitialization must run when a zone loads, because it sets the names that
 * AddEnemy and Update pass to Robot_Handler.LoadLevelRobot and the model IDs that Update counts
 * with EnemyManager, and it restarts all three timers. Update is then called each frame with the
 * seconds since the last frame.
 */
using System.IO;
using System.Globalization;
using Microsoft.Xna.Framework;

using PhantasmLib;

namespace A_Dalrilin_Game
{
    static class Spawner 
    {
        /// <summary>
        /// Level robot names for the three enemy types of the current zone, filled by
        /// StaticInitialization.
        /// </summary>
        static string EneName1, EneName2, EneName3;
        /// <summary>
        /// Model IDs matching those names; Update counts the live robots of each type by these IDs.
        /// </summary>
        static int EneModelID1, EneModelID2, EneModelID3;
        static int numType1, numType2, numType3;

        // deals with enemy spawning in the world
        static uint currentZone = 0;


        /// <summary>
        /// elapsedTime drives the first type's check every 60 seconds, elapsedTime1 the second
        /// every 120 and elapsedTime2 the third every 240.
        /// </summary>
        static float elapsedTime = 0;

        static float elapsedTime1 = 0; // variables for timer
        static float elapsedTime2 = 0; // variables for timer

        //set up the enemy types for the current zone
        static public void StaticInitialization(uint currZone)
        {
            currentZone = currZone;
            if (currentZone == 1)
            {
                EneName1 = "slam_01pirateship";
                EneName2 = "slam_02pirateship";
                EneName3 = "slam_03pirateship";

                EneModelID1 = 1021;
                EneModelID2 = 1022;
                EneModelID3 = 1023;
            }
            else if (currentZone == 2)
            {
                EneName1 = "slam_01fairy";
                EneName2 = "slam_02fairy";
                EneName3 = "slam_03fairy";

                EneModelID1 = 1041;
                EneModelID2 = 1042;
                EneModelID3 = 1043;
            }
            else if (currentZone == 3)
            {
                EneName1 = "slam_01noah";
                EneName2 = "slam_02noah";
                EneName3 = "slam_03noah";

                EneModelID1 = 1050;
                EneModelID2 = 1051;
                EneModelID3 = 1052;
            }
            else
            {
                // Zone 0 and any zone above 3 fall through to the ghost ship set.
                EneName1 = "slam_01ghostship";
                EneName2 = "slam_02ghostship";
                EneName3 = "slam_03ghostship";

                EneModelID1 = 8021;
                EneModelID2 = 8022;
                EneModelID3 = 8023;
            }
            elapsedTime = 0;
            elapsedTime1 = 0;
            elapsedTime2 = 0;
        }

        //reads the saved timer values
        public static void LoadTimers(ref StreamReader reader)
        {
            // Reads four lines in order, each parsed as a float with the invariant culture so a
            // dot is the decimal separator; float.Parse throws on a line that is not a number, and
            // the reader is left past all four lines.
            float Ship1timer = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            float Ship2timer = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            float Ship3timer = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

            float timer = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
        }

        public static void AddEnemy(int EnemyIndex, int startTile, int endTile)
        {
            // Index 1 and 2 pick the first two types; any other value, such as 0 or 4, spawns the
            // third type, on a random non-colliding tile between startTile and endTile.
            if (EnemyIndex == 1)
            {
                EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName1), Grid.getRandomNonCollidingTile(startTile, endTile), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
            }
            else if (EnemyIndex == 2)
            {
                EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName2), Grid.getRandomNonCollidingTile(startTile, endTile), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
            }
            else
            {
                EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName3), Grid.getRandomNonCollidingTile(startTile, endTile), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
            }
        }

        //spawns an enemy with the given name at the given tile
        public static void AddEnemy(string eneName, int tile)
        {
            EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(eneName), tile, EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
       }

        public static void Update(float elapsedGameTimeSeconds)
        {
            elapsedTime += elapsedGameTimeSeconds;
            elapsedTime1 += elapsedGameTimeSeconds;
            elapsedTime2 += elapsedGameTimeSeconds;

            // Counts are taken every frame before the timer checks, so the caps below see ships
            // destroyed or spawned since the last frame.
            numType1 = EnemyManager.getNumberofRobots(EneModelID1);
            numType2 = EnemyManager.getNumberofRobots(EneModelID2);
            numType3 = EnemyManager.getNumberofRobots(EneModelID3);

            // if elapsed time reaches 1 minute create another ship
            if (elapsedTime > 60.0f)
            {
                // Caps the first type at three live ships; the timer restarts whether or not a
                // ship spawned, so with three alive at 61 seconds the next try comes a full minute
                // later.
                if (numType1 < 3)
                {
                    EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName1), Grid.getRandomNonCollidingTile(), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
                }
                // restart timer so another ship can appear after 1 more minute
                elapsedTime = 0;
            }

            if (elapsedTime1 > 120.0f)
            {
                // The second type is capped at two live ships, checked every 120 seconds.
                if (numType2 < 2)
                {
                    EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName2), Grid.getRandomNonCollidingTile(), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
                }
                elapsedTime1 = 0;
            }
            if (elapsedTime2 > 240.0f)
            {
                // The third type is capped at one live ship, checked every 240 seconds.
                if (numType3 < 1)
                {
                    EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot(EneName3), Grid.getRandomNonCollidingTile(), EnemyLookATType.PLAYER_OBJECT, PlayerShip.getTile());
                }
                elapsedTime2 = 0;
            }
        }        
    }
}
