using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using PhantasmLib;

namespace A_Dalrilin_Game
{
    static class World_Map
    {
        static Menu_Manager WorldMapScreen;
        static Texture2D playerPosTexture;


        /// <summary>
        /// -1 means nothing pending, 0 means return to the game screen, and above 0 is a level to
        /// load.
        /// </summary>
        static int levelID = -1;

        static string CurrentLevelName = "";
        static Rectangle levelRec;

        static Vector3 levelMinPosition;
        static Vector3 levelMaxPosition;
        static float xValue;
        static float zValue;

        /// <summary>
        /// Initialisation, called when game ends and main menu is shown >after the call to initialise
        /// </summary>
        public static void StaticInitialization()
        {
            levelID = -1;            

            WorldMapScreen = new Menu_Manager("world map");

            //initially hide locked zones
            if (PlayerShip.Zone2Unlocked == false)
            {
                // Button indexes 1 to 3 match zones 2 to 4.
                WorldMapScreen.disableButton(0,1);
            }

            if (PlayerShip.Zone3Unlocked == false)
            {
                WorldMapScreen.disableButton(0, 2);
            }

            if (PlayerShip.Zone4Unlocked == false)
            {
                WorldMapScreen.disableButton(0, 3);
            }



            //input the min and max Z and X values of a level
            levelMinPosition = Grid.getTilePosition(0);
            //calculate the max potion values
            levelMaxPosition = Grid.getTilePosition(Grid.getNumberTiles() - 1);

            xValue = levelMaxPosition.X - levelMinPosition.X;
            zValue = levelMaxPosition.Z - levelMinPosition.Z;
            playerPosTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\dot.xnb");
 
        }
        /// <summary>
        /// Cleaning up <<		>called after a new game has been started, or maybe even before returning to main_menu>
        /// </summary>
        public static void CleanUP()
        {
            WorldMapScreen = null;
          playerPosTexture = null;
           
        }

        /// <summary>
        /// From the level name, calculate the position that the red dot must be placed at
        /// </summary>
        /// <param name="CurrentLevel"></param>
        public static void setCurrentLevelName(string CurrentLevel)
        {
            //find the current level, in order to place red dot in appropriate location
            CurrentLevelName = CurrentLevel;
            // An unrecognised name leaves levelRec at its previous value.
            if (CurrentLevelName == "Terrain_1")
            {
                levelRec = new Rectangle(365, 30, 210, 210);
            }
            else if (CurrentLevelName == "Terrain_2")
            {
                 levelRec = new Rectangle(680, 50, 205, 180);   
            }
            else if (CurrentLevelName == "Terrain_3")
            {
                levelRec = new Rectangle(680, 335, 205, 205);   
            }
            else if (CurrentLevelName == "Terrain_4")
            {
                levelRec = new Rectangle(360, 345, 230, 215);   
            }
        }

        /// <summary>
        /// Updates the world_map screen
        /// </summary>
        /// <param name="gameState"></param>
        /// <returns></returns>
        public static bool Update(ref GameStates gameState)
        {
            string buttonid = WorldMapScreen.Update(ref gameState);
            if (buttonid == "CloseMenu")
            {
                // WorldMapScreen is dropped here, so it must be recreated by StaticInitialization
                // before Update or Draw runs again.
                levelID = 0; //control goes through game_screen	
                WorldMapScreen = null;

                return false;
            }
            levelID = WorldMapScreen.getLevelID(); //<--sets world 2,3,4 or exits menu
            // Cleared so the same selection is not reported again on the next frame.
            WorldMapScreen.resetLevelID();

            if (levelID > 0)
            {
                return false; //had to exit this screen to make the game draw the first frame of the new area --> go back to game                
            }

            return true;
        }

        public static bool checkIfScreenContainsMouse()
        {
            return WorldMapScreen.isMouseONMenu();
        }

        /// <summary>
        /// returns the new world that needs to be loaded
        /// </summary>
        /// <returns></returns>
        public static int getLevelID()
        {
            return levelID;
        }

        public static void setLevelID(int newLevelID)
        {
            levelID = newLevelID;
        }

        /// <summary>
        /// Draws the world map	
        /// </summary>
        public static void Draw()
        {
            WorldMapScreen.Draw(true);
            
            //draw circle for the current player position

            //convert world3 position <-->HUD position	
            Vector2 playerPos = new Vector2();
            Vector3 ShipPosition = PlayerShip.getPosition();
            // World X maps inverted onto screen Y and world Z onto screen X, using Width for Y and
            // Height for X. With rect (365,30,210,210), halfway along X gives Y = 30 - 105 + 210 =
            // 135, and a quarter along Z gives X = 365 + 52.5 = 417.5.
            playerPos.Y = levelRec.Y - ((ShipPosition.X - levelMinPosition.X) / xValue) * levelRec.Width;
            playerPos.Y += levelRec.Width; //draw top of texture instead
            playerPos.X = levelRec.X + ((ShipPosition.Z - levelMinPosition.Z) / zValue) * levelRec.Height;

            WorldMapScreen.DrawSpecialTexture(ref playerPosTexture, ref playerPos, ref PlayerShip.camDir);
        }

        /// <summary>
        /// <<called when menu is left>>
        /// </summary>
        public static void Unload()
        {
            // Back to "nothing pending" so a stale level ID is not acted on after leaving.
            levelID = -1;     
		    WorldMapScreen = null;
        }
    }
}
