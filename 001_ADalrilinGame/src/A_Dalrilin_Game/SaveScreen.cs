/*
 * Shows the save-game menu and labels its seven slot text boxes with either EMPTY or the last
 * write time of the matching save file. initialize must run first, because it creates the
 * Menu_Manager that ReInit, Update, checkIfScreenContainsMouse and Draw all use; CleanUP drops it
 * again.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using PhantasmLib;

namespace A_Dalrilin_Game
{
    static class SaveScreen
    {
        static Menu_Manager screen;
        public static void initialize()
        {
            Menu_Manager.setIntVar2(-1); //to tell the game when no buttons are pressed

            screen = new Menu_Manager("save-game HUD");

            ReInit();
        }

        /// <summary>
        /// clean up save screen
        /// </summary>
        public static void CleanUP()
        {
            screen = null;
        }

        private static void ReInit()
        {
            // Saves are read from a VALMELOR/Content/Saves folder under the user's documents
            // folder; Directory.GetFiles throws if that folder does not exist.
            string DIR = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create) + "/VALMELOR/Content/Saves";
            string[] filePaths = Directory.GetFiles(DIR, "*.txt");

            string buttonID;
            string Text;


            //set all to empty first
            for (int i = 0; i < 7; i++)
            {
                buttonID = "text_Slot" + (i + 1).ToString();
                screen.setTextBoxTextID(buttonID, "EMPTY");
            }

            for (int i = 0; i < filePaths.Length; i++)
            {
                // A file named Slot3.txt becomes "3" and then text_Slot3, so each file fills the
                // box with the same number.
                buttonID = Path.GetFileName(filePaths[i]).Replace("Slot","");
                buttonID = buttonID.Replace(".txt","");

                buttonID = "text_Slot" + buttonID;

                Text = File.GetLastWriteTime(filePaths[i]).ToString();
                screen.setTextBoxTextID(buttonID, Text);
            }


        }
        //keeps track of interactions with the user usings the various menus/buttons from Menu_Manager
        public static bool Update(ref GameStates gameStates)
        {
            string ButtonID = screen.Update(ref gameStates);           

            // Returning false tells the caller to leave the save screen.
            if (ButtonID.Contains("CloseMenu"))
            {               
                return false;
            }
            else
            {
                // Every frame that does not close the menu rebuilds the labels, so a file written
                // while the menu is open shows its new time on the next frame.
                ReInit();
            }

            return true;
        }

        public static bool checkIfScreenContainsMouse()
        {            
            return screen.isMouseONMenu();
        }
        

        //draws save-game HUD
        public static void Draw()
        {
            screen.Draw(true);
        }        
    }
}
