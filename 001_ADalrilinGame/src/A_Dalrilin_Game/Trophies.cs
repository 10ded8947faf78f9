/*
 * Tracks ten one-time trophy unlocks and a running pickup count, saves and loads them as plain
 * text lines, and shows them on a menu screen. The first unlock of a trophy sets its flag and
 * starts a HUD timer at 1.0 with that trophy's number. Update reports that start once and counts
 * the timer down, and getHUDTimer and getHUDIndex expose the timer and number. Initialize either
 * clears everything or reads the values back in the order Save writes them, and DrawInitialize
 * must run before the menu methods that use the screen it creates.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;
using System.Globalization;

namespace A_Dalrilin_Game
{
    static class TrophiesScreen
    {

        /// <summary>
        /// One flag per trophy, 1 to 10; outside of a reset or a load, each flag only goes from
        /// false to true, through unlockTrophy.
        /// </summary>
        private static bool unlocked1;
        private static bool unlocked2;
        private static bool unlocked3;
        private static bool unlocked4;
        private static bool unlocked5;
        private static bool unlocked6;
        private static bool unlocked7;
        private static bool unlocked8;
        private static bool unlocked9;
        private static bool unlocked10;
        /// <summary>
        /// Counts pickups across saves; incrementPickUpCollected unlocks trophy 4 once the count
        /// passes 99.
        /// </summary>
        private static uint totalPickUpCollected;
        /// <summary>
        /// Announcement countdown: 1.0 when a trophy has just been unlocked, falling to 0.0.
        /// HUDTextureIndex holds that trophy's number, or 0 when nothing is being announced.
        /// </summary>
        private static float HUDTextureTimer;
        private static uint HUDTextureIndex;

        /// <summary>
        /// Holds Update's result and is reset on every call.
        /// </summary>
        private static bool returnVal;
        private static Menu_Manager screen;

        public static void Initialize()
        {
            unlocked1 = false;
            unlocked2 = false;
            unlocked3 = false;
            unlocked4 = false;
            unlocked5 = false;
            unlocked6 = false;
            unlocked7 = false;
            unlocked8 = false;
            unlocked9 = false;
            unlocked10 = false;
            totalPickUpCollected = 0;
            HUDTextureTimer = 0.0f;
            HUDTextureIndex = 0;
        }

        /// <summary>
        /// Reads eleven lines in the order Save writes them: ten flags, then the pickup count.
        /// Boolean.Parse accepts the "True"/"False" text that WriteLine produces for a bool, and a
        /// missing or malformed line throws.
        /// </summary>
        public static void Initialize(ref StreamReader reader)
        {
            unlocked1 = Boolean.Parse(reader.ReadLine());
            unlocked2 = Boolean.Parse(reader.ReadLine());
            unlocked3 = Boolean.Parse(reader.ReadLine());
            unlocked4 = Boolean.Parse(reader.ReadLine());
            unlocked5 = Boolean.Parse(reader.ReadLine());
            unlocked6 = Boolean.Parse(reader.ReadLine());
            unlocked7 = Boolean.Parse(reader.ReadLine());
            unlocked8 = Boolean.Parse(reader.ReadLine());
            unlocked9 = Boolean.Parse(reader.ReadLine());
            unlocked10 = Boolean.Parse(reader.ReadLine());
            totalPickUpCollected = UInt32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

            //all the remaining values should be initialized as if we were starting a new state...but additonal trophies could be awarded
            HUDTextureTimer = 0.0f;
            HUDTextureIndex = 0;
        }

        public static void DrawInitialize()
        {
            screen = new Menu_Manager("trophy_menu");
        }

        /// <summary>
        /// Returns false when the menu's result contains "CloseMenu", meaning the caller should
        /// leave this screen; otherwise it returns true.
        /// </summary>
        public static bool DrawUpdate(ref GameStates gameStates)
        {
            String retVal = screen.Update(ref gameStates);


            //handle the situation where player has clocked on the close button...go back
            if (retVal.Contains(("CloseMenu")))
            {
                return false;
            }
            return true;
        }

        public static bool checkIfScreenContainsMouse()
        {
            return screen.isMouseONMenu();
        }

        /// <summary>
        /// After this, DrawInitialize must run again before the menu is used.
        /// </summary>
        public static void CleanUp()
        {
            screen = null;
        }
        /// <summary>
        /// Returns true only on the first call after an unlock, while the timer is still exactly
        /// 1.0 as unlockTrophy set it. The timer then falls by half the elapsed time, so it lasts 2
        /// units of elapsedTime, e.g. 120 calls at 1/60 each. At zero it is clamped and the index
        /// is cleared.
        /// </summary>
        public static bool Update(float elapsedTime)
        {
            returnVal = false;
            if (HUDTextureTimer == 1.0f)
            {
                returnVal = true;
            }

            HUDTextureTimer -= (elapsedTime/2);
            if (HUDTextureTimer <= 0.0f)
            {
                HUDTextureTimer = 0.0f;
                HUDTextureIndex = 0;
            }
            return returnVal;
        }

        public static float getHUDTimer()
        {
            return HUDTextureTimer;
        }

        public static uint getHUDIndex()
        {
            return HUDTextureIndex;
        }

        public static void unlockTrophy(uint index)
        {
            // Each index from 1 to 10 sets its flag only once, so a repeat unlock does not restart
            // the announcement, and any other index changes nothing. A different trophy unlocked
            // while one is being announced replaces the index and restarts the timer.
            switch (index)
            {
                case 1:
                    {
                        if (!unlocked1)
                        {
                            unlocked1 = true; //This is the trophy for finishing the first qquest
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 1;
                        }
                        break;
                    }
                case 2:
                    {
                        if (!unlocked2)
                        {
                            unlocked2 = true; //This is the trophy for defeating the 1st pirate boss
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 2;
                        }
                        break;
                    }
                case 3:
                    {
                        if (!unlocked3)
                        {
                            unlocked3 = true; //This is the trophy for damaging a ship to 10%
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 3;

                        }
                        break;
                    }
                case 4:
                    {
                        if (!unlocked4)
                        {
                            unlocked4 = true; //This is a trophy for pickup collection
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 4;
                        }
                        break;
                    }
                case 5:
                    {
                        if (!unlocked5)
                        {
                            unlocked5 = true; //This is a trophy for earning over 10,000 Silver
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 5;
                        }
                        break;
                    }
                case 6:
                    {
                        if (!unlocked6)
                        {
                            unlocked6 = true; //This is a trophy for earning first rocket launcher
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 6;
                        }
                        break;
                    }
                case 7:
                    {
                        if (!unlocked7)
                        {
                            unlocked7 = true; //This is a trophy for Obliterating my first survivor
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 7;
                        }
                            break;
                    }
                    case 8:
                    {
                        if (!unlocked8)
                        {
                            unlocked8 = true; //This is a trophy for Demolishing my first pirate
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 8;
                        }
                        break;
                    }
                    case 9:
                    {
                        if (!unlocked9)
                        {
                            unlocked9 = true; //this is a trophy for earning your first major upgrade
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 9;
                        }
                        break;
                    }
                    case 10:
                    {
                        if (!unlocked10)
                        {
                            unlocked10 = true; //this is a trophy for defeating the 2nd pirate boss
                            HUDTextureTimer = 1.0f;
                            HUDTextureIndex = 10;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The check runs on every pickup from the 100th on, but unlockTrophy ignores repeats, so
        /// trophy 4 is announced only once while the count keeps rising.
        /// </summary>
        public static void incrementPickUpCollected()
        {
            totalPickUpCollected++;
            if (totalPickUpCollected > 99)
            {
                unlockTrophy(4);
            }
        }

        /// <summary>
        /// Writes the flags as True/False and the count as a number, one per line, in the order
        /// Initialize(ref StreamReader) reads them back; the HUD timer and index are not saved.
        /// </summary>
        public static void Save(ref StreamWriter writer)
        {
            writer.WriteLine(unlocked1);
            writer.WriteLine(unlocked2);
            writer.WriteLine(unlocked3);
            writer.WriteLine(unlocked4);
            writer.WriteLine(unlocked5);
            writer.WriteLine(unlocked6);
            writer.WriteLine(unlocked7);
            writer.WriteLine(unlocked8);
            writer.WriteLine(unlocked9);
            writer.WriteLine(unlocked10);
            writer.WriteLine(totalPickUpCollected);
        }

        /// <summary>
        /// Draws the menu first, then calls invisibleButton in group 1 for each unlocked trophy,
        /// with trophy n mapping to button n - 1.
        /// </summary>
        public static void DrawMenu()
        {
            screen.Draw(true);
            if (unlocked1)
            {
                screen.invisibleButton(1, 0); //FinishFirstQuest
            }
            if (unlocked2)
            {
                screen.invisibleButton(1, 1); //Defeat1stPirateBoss
            }
            if (unlocked3)
            {
                screen.invisibleButton(1, 2); //Damage&movements
            }
            if (unlocked4)
            {
                screen.invisibleButton(1, 3); //Pickup collection
            }
            if (unlocked5)
            {
                screen.invisibleButton(1, 4); //wealthvalue
            }
            if (unlocked6)
            {
                screen.invisibleButton(1, 5); //firstrocketLauncher
            }
            if (unlocked7)
            {
                screen.invisibleButton(1, 6); //FirstNavy
            }
            if (unlocked8)
            {
                screen.invisibleButton(1, 7); //FirstPirate
            }
            if (unlocked9)
            {
                screen.invisibleButton(1, 8); //FirstMajorUpgrade
            }
            if (unlocked10)
            {
                screen.invisibleButton(1, 9); //2ndPirateBossDefeat
            }
        }


    }
}
