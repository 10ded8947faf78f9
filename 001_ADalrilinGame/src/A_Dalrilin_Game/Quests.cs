/*
 * Keeps the player's story and side quests as static state: the journal's accepted titles with
 * their quest numbers in a parallel list, the completed titles, the side quests currently on
 * offer, and the one quest being followed. Initialize starts a fresh game, and its reader overload
 * restores exactly what Save writes, in the same order. DrawIntialize must run before Update or
 * Draw, because both use the journal menu and the textures it loads. Each frame, questUpdate tests
 * the followed quest's goal against port, dock, inventory and enemy state, pays rewards and calls
 * removeFromQuestList. Update lets the player pick a journal entry, which runs questCleanUp on the
 * old quest and QuestInitialize on the new one, while Draw and the mouse hit tests walk the same
 * start positions under the shared 2D transform.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using System.Globalization;
using PhantasmLib;


#endregion

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Every member is static, so the whole game has a single quest state; one of the Initialize
    /// overloads must run before any other method, or the lists are still null.
    /// </summary>
    static class Quests
    {
        //All draw fucntions relacted
        static Menu_Manager questJournal;    

        //Globals for drawing
        static Vector2 startPosition;
        /// <summary>
        /// Scroll offset of the active list, relative to BGPosition. The quest scroll buttons in
        /// Update move its Y by 30 per click, and startPosition is rebuilt from it after every
        /// Update and Draw.
        /// </summary>
        static Vector2 DefaultStartPosition;
        /// <summary>
        /// Walking cursor for the completed list. Draw moves its Y down 30 per title and then
        /// resets it to Completed_DefaultStartPosition plus BGPosition.
        /// </summary>
        static Vector2 Completed_StartPosition;
        /// <summary>
        /// Scroll offset of the completed list, relative to BGPosition. The completed-section
        /// buttons change its Y by 30 per click, with no upper or lower limit.
        /// </summary>
        static Vector2 Completed_DefaultStartPosition;
        /// <summary>
        /// Accepted quest titles shown in the journal. They are kept index for index with
        /// questIndices: AddQuest, removeFromQuestList and the loader add to or remove from both
        /// lists together.
        /// </summary>
        static IList<string> questList;
        /// <summary>
        /// Titles of finished quests, drawn in gray. Only removeFromQuestList(true) and the loader
        /// add to it, and nothing here removes from it.
        /// </summary>
        static IList<string> completedList;
        /// <summary>
        /// Quest number for each entry of questList at the same index. Clicks compare it with
        /// currentQuest, and it selects the description text and row height.
        /// </summary>
        static IList<int> questIndices;
        /// <summary>
        /// Side quest numbers the player can be offered now. Main quest rewards in questUpdate add
        /// to it, and AddQuest removes a number once that side quest is accepted.
        /// </summary>
        static IList<int> AvailableSideQuestIndices;
        /// <summary>
        /// Mouse state read this frame. Comparing it with oldMouse turns a held button into a
        /// single click.
        /// </summary>
        static MouseState currentMouse;
        /// <summary>
        /// Mouse state of the previous Update. A click counts only when the button is pressed now
        /// and was released here, so holding the button does not repeat the action.
        /// </summary>
        static MouseState oldMouse;
        /// <summary>
        /// The width of this texture also shifts each title to the right of its checkbox in Draw,
        /// and its size is the clickable area of every entry in Update.
        /// </summary>
        static Texture2D unChecked;
        static Texture2D Checked;
        static Texture2D ScrollButonUp;
        static Texture2D ScrollButtonDown;
        /// <summary>
        /// Copy of the caller's 2D transform. Matrix is a struct, so later changes by the caller
        /// take effect only through set2DTranslation. It is used as the sprite batch transform and
        /// for mouse hit tests.
        /// </summary>
        static Matrix globalTrans2D;
        /// <summary>
        /// Top-left of the journal background as reported by the menu. It is added to both default
        /// start positions so the lists move with the background.
        /// </summary>
        static Vector2 BGPosition;
        //Globals for quests progress tracking
        static uint waveCounter = 0;
        /// <summary>
        /// Enemy-kill total from EnemyManager at the last check during quest 29. questUpdate counts
        /// only kills above this baseline.
        /// </summary>
        static uint numEnemiesKilled;
        /// <summary>
        /// Barrels picked up during quest 27. It is raised only by incrementBarrelsCollected while
        /// quest 27 is followed, and is reset to zero on that quest's start and cleanup.
        /// </summary>
        static int barrelsPickedUp;
        //The scroll buttons
        static Vector2 scrollButtonPosition_questUp;
        /// <summary>
        /// Screen-space positions are not stored for the scroll buttons. These untransformed
        /// positions are drawn through globalTrans2D and mapped the same way for clicks.
        /// </summary>
        static Vector2 scrollButtonPosition_questDown;
        static Vector2 scrollButtonPosition_CompletedUp;
        static Vector2 scrollButtonPosition_CompletedDown;
        /// <summary>
        /// Grows by elapsedTime in questUpdate and is set to zero when a quest is picked from the
        /// journal. Finishing a quest while it is below 60 unlocks trophy 7.
        /// </summary>
        static float trophyTimer;
        //The current Quest
        public static int currentQuest = 0; //zero means no quest in progress
        /// <summary>
        /// Set once the escort leg of quest 4 has completed. It turns the first journal line gray,
        /// switches the HUD text to the return step and stops the escort from being assigned again.
        /// </summary>
        static bool doneEscortShip_Q4 = false;
        static bool doneEscortShip_Q6 = false;
        static bool doneEscortShip_Q10 = false;
        static bool doneEscortShip_Q16 = false;
        static bool doneEscortShip_Q24 = false;
        /// <summary>
        /// Marks the first escort leg of quest 24 as done. Quest 24 is finished only when
        /// doneEscortShip_Q24 marks the second leg.
        /// </summary>
        static bool doneEscortShip_Q241 = false;
        /// <summary>
        /// Public so that code outside this class can read or set it. It is cleared here when quest
        /// 99 completes or is cleaned up.
        /// </summary>
        public static bool doneEscortShip_Q99 = false;
        /// <summary>
        /// False while a quest is waiting for the player to reach playerSpawnID on
        /// playerSpawnLevelID. During that time questUpdate sets the game state to pause every
        /// frame for those quests.
        /// </summary>
        static bool isPlayerInRightPlace = false;
        /// <summary>
        /// Tile the player must be on for checkPlayerinRightPlace to accept the position.
        /// QuestInitialize sets it per quest and restores this value in its default branch.
        /// </summary>
        public static int playerSpawnID = 2030;
        /// <summary>
        /// Level that must match the current level ID together with playerSpawnID.
        /// </summary>
        public static int playerSpawnLevelID = 0;

        #region Quest Handling
        /// <summary>
        /// Fresh-game setup. It empties all lists, clears the escort flags and sets the quest to
        /// zero. Unlike the loading overload, it does not call QuestInitialize.
        /// </summary>
        public static void Initialize(ref Matrix trans2D)
        {
            //Get current state of the mouse
            currentMouse = Mouse.GetState();
            // Both states are read from the same moment, so the first Update cannot see a press
            // edge left over from before the journal opened.
            oldMouse = Mouse.GetState();
            //Initailize the list
            questList = new List<string>();
            completedList = new List<string>();
            questIndices = new List<int>();
            AvailableSideQuestIndices = new List<int>();
            // Copied by value, since Matrix is a struct.
            globalTrans2D = trans2D;
            
            // With zero, questUpdate and questCleanUp fall through to their default branches, and
            // getQuestDescriptions returns "NONE".
            currentQuest = 0;

            doneEscortShip_Q4 = false;
            doneEscortShip_Q6 = false;
            doneEscortShip_Q10 = false;
            doneEscortShip_Q16 = false;
            doneEscortShip_Q24 = doneEscortShip_Q241 = false;
            doneEscortShip_Q99 = false;

            //load the defaults
            scrollButtonPosition_questUp = new Vector2(775, 200);
            scrollButtonPosition_questDown = new Vector2(775,450);
            scrollButtonPosition_CompletedUp = new Vector2(1025, 200);
            scrollButtonPosition_CompletedDown = new Vector2(1025, 450);

            // True here so that no quest starts by pausing the game to wait for the player's
            // position.
            isPlayerInRightPlace = true;

            // Zero lets a quest finished within the first 60 time units unlock trophy 7.
            trophyTimer = 0.0f;

        }

        /// <summary>
        /// Restores the state from a reader positioned at the data written by Save. The lines must
        /// come in Save's order, and any missing or malformed line throws from Parse, leaving the
        /// fields partly set.
        /// </summary>
        public static void Initialize(ref Matrix trans2D, ref StreamReader reader)
        {
            //Get current state of the mouse
            currentMouse = Mouse.GetState();
            oldMouse = Mouse.GetState();
            //Initailize the list
            globalTrans2D = trans2D;
            

            // Numbers are parsed with the invariant culture. The escort flags are parsed with
            // bool.Parse, which accepts the "True"/"False" text that WriteLine(bool) produces.
            currentQuest = int.Parse(reader.ReadLine(),CultureInfo.InvariantCulture);
            doneEscortShip_Q4 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q6 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q10 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q16 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q24 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q241 = bool.Parse(reader.ReadLine());
            doneEscortShip_Q99 = bool.Parse(reader.ReadLine());

            // Count of active entries, followed by that many title/number line pairs. For example,
            // "2" then "Escort", "4", "Gold", "8" gives two rows with quests 4 and 8.
            int num = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            questList = new List<string>();
            completedList = new List<string>();
            questIndices = new List<int>();
            AvailableSideQuestIndices = new List<int>();

            // Titles and numbers are read alternately, so questList and questIndices stay aligned
            // index for index.
            for (int i = 0; i < num; i++)
            {
                questList.Add(reader.ReadLine());
                questIndices.Add(int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture));
            }

            // Count of completed titles, followed by that many title lines.
            num = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            for (int i = 0; i < num; i++)
            {
                completedList.Add(reader.ReadLine());
            }

            // Count of available side quest numbers, followed by one number per line.
            num = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            for (int i = 0; i < num; i++)
            {
                AvailableSideQuestIndices.Add(int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture));
            }

            // These button positions differ from those set by the fresh-game overload, so the
            // scroll areas sit in different places depending on which Initialize ran.
            scrollButtonPosition_questUp = new Vector2(765, 200);
            scrollButtonPosition_questDown = new Vector2(765, 475);
            scrollButtonPosition_CompletedUp = new Vector2(1046, 200);
            scrollButtonPosition_CompletedDown = new Vector2(1046, 475);


            isPlayerInRightPlace = true;

            // The spawn target is reset before QuestInitialize, which overwrites it only for
            // quests that need the player at a set tile.
            playerSpawnID = 2030;
            playerSpawnLevelID = 0;
            // Rebuilds the runtime state of the loaded quest, which the file does not hold. For
            // example, quest 26 clears enemies and spawns a new pair with its wave count at zero,
            // quest 27 restarts its barrel count, and quest 29 takes a fresh kill baseline.
            QuestInitialize();


            // Starts at 60, so finishing the loaded quest does not unlock trophy 7 unless a quest
            // is picked again from the journal, which resets the timer to zero.
            trophyTimer = 60.0f;

        }

        /// <summary>
        /// Replaces the transform used for both drawing and mouse hit tests. Call it whenever the
        /// caller's matrix changes, or clicks and visuals drift apart.
        /// </summary>
        public static void set2DTranslation(ref Matrix trans2D)
        {
            globalTrans2D = trans2D;
        }

        /// <summary>
        /// Writes one value per line in the exact order the loading Initialize reads them. Adding
        /// or reordering a field here needs the same change there. Counters such as waveCounter,
        /// barrelsPickedUp and trophyTimer are not written.
        /// </summary>
        public static void Save(ref StreamWriter writer)
        {
            writer.WriteLine(currentQuest);
            writer.WriteLine(doneEscortShip_Q4);
            writer.WriteLine(doneEscortShip_Q6);
            writer.WriteLine(doneEscortShip_Q10);
            writer.WriteLine(doneEscortShip_Q16);
            writer.WriteLine(doneEscortShip_Q24);
            writer.WriteLine(doneEscortShip_Q241);
            writer.WriteLine(doneEscortShip_Q99);

            // Each entry is written as its title line followed by its quest number line. This
            // depends on questIndices having at least as many items as questList.
            writer.WriteLine(questList.Count);
            for (int i = 0; i < questList.Count; i++)
            {
                writer.WriteLine(questList[i]);
                writer.WriteLine(questIndices[i]);
            }

            writer.WriteLine(completedList.Count);
            for (int i = 0; i < completedList.Count; i++)
            {
                writer.WriteLine(completedList[i]);
            }

            // Side quest numbers are written last, after their count.
            writer.WriteLine(AvailableSideQuestIndices.Count);
            for (int i = 0; i < AvailableSideQuestIndices.Count; i++)
            {
                writer.WriteLine(AvailableSideQuestIndices[i]);
            }

        }

        /// <summary>
        /// Handles one frame of the open journal. It returns false when the menu asks to close, and
        /// true otherwise. A click is tested, in order, against the completed-list buttons, the
        /// quest-list buttons and then each entry's checkbox, stopping at the first hit.
        /// </summary>
        public static bool Update(ref GameStates gameState)
        {
            //Get current state of the mouse
            currentMouse = Mouse.GetState();

            //if character wants to close the menu
            if (questJournal.Update(ref gameState) == "CloseMenu")
            {
                return false;
            }

            // Stays true while no button has taken the click, which lets the later checks run.
            bool mouseExited = true;
            Rectangle finalRectangle;

            //Check if character has clicked on the file section
            if (currentMouse.LeftButton == ButtonState.Pressed && oldMouse.LeftButton == ButtonState.Released)
            {
                //Check if mouse is in the vicinity of the Up button on the completed quest section
                finalRectangle = new Rectangle((int)scrollButtonPosition_CompletedUp.X, (int)scrollButtonPosition_CompletedUp.Y, ScrollButonUp.Width, ScrollButonUp.Height);
                // Maps the untransformed button area through globalTrans2D into screen space,
                // where Mouse.GetState coordinates live.
                finalRectangle = CalculateBoundingRectangle(ref finalRectangle);

                if (CheckIfMouseInRectangle(finalRectangle))
                {
                    // Adding 30 moves every completed title one row down.
                    Completed_DefaultStartPosition.Y = Completed_DefaultStartPosition.Y + 30;
                    mouseExited = false;
                }
                else
                {
                    //Check if mouse is in the vicinity of the Down button on the completed quest section
                    finalRectangle = new Rectangle((int)scrollButtonPosition_CompletedDown.X, (int)scrollButtonPosition_CompletedDown.Y, ScrollButonUp.Width, ScrollButonUp.Height);
                    finalRectangle = CalculateBoundingRectangle(ref finalRectangle);

                    if (CheckIfMouseInRectangle(finalRectangle))
                    {
                        // Subtracting 30 moves the completed list one row up.
                        Completed_DefaultStartPosition.Y = Completed_DefaultStartPosition.Y - 30;
                        mouseExited = false;
                    }
                }

                // The quest-list buttons are tried only when the click missed both completed-list
                // buttons.
                if (mouseExited)
                {
                    //Check if mouse is in the vicinity of the Up button on the quest section
                    finalRectangle = new Rectangle((int)scrollButtonPosition_questUp.X, (int)scrollButtonPosition_questUp.Y, ScrollButonUp.Width, ScrollButonUp.Height);
                    finalRectangle = CalculateBoundingRectangle(ref finalRectangle);

                    if (CheckIfMouseInRectangle(finalRectangle))
                    {
                        // startPosition is the top row's absolute position left by the last reset.
                        // For example, with BGPosition.Y at 0 the top row starts at 125; up clicks
                        // are accepted at 125 through 365, so after nine clicks it sits at 395 and
                        // further clicks are ignored.
                        if (startPosition.Y < 395)
                            DefaultStartPosition.Y = DefaultStartPosition.Y + 30;

                        mouseExited = false;

                    }
                    else
                    {
                        //Check if mouse is in the vicinity of the Down button on the qeust section
                        finalRectangle = new Rectangle((int)scrollButtonPosition_questDown.X, (int)scrollButtonPosition_questDown.Y, ScrollButonUp.Width, ScrollButonUp.Height);
                        finalRectangle = CalculateBoundingRectangle(ref finalRectangle);

                        if (CheckIfMouseInRectangle(finalRectangle))
                        {
                            // A down click is accepted only while the top row is below 125, so the
                            // list cannot be scrolled above its starting row when BGPosition.Y is
                            // 0.
                            if (startPosition.Y > 125)
                                DefaultStartPosition.Y = DefaultStartPosition.Y - 30;

                            mouseExited = false;

                        }
                    }
                }

                // Entries are tested only if no scroll button took the click.
                if (mouseExited)
                {
                    // Walks startPosition down the rows the same way Draw lays them out, so each
                    // hit box lines up with its drawn checkbox.
                    for (int i = 0; i < questList.Count; i++)
                    {
                        //Check if the mouse is in the vicinity of the objective
                        finalRectangle = new Rectangle((int)startPosition.X, (int)startPosition.Y, unChecked.Width, unChecked.Height);
                        // Only the checkbox-sized area at the row's top-left is clickable. The
                        // title and description lines are not.
                        finalRectangle = CalculateBoundingRectangle(ref finalRectangle);
                        if (CheckIfMouseInRectangle(finalRectangle))
                        {
                            //if entry is ON unckecked disable it
                            if (questIndices[i] == currentQuest)
                            {
                                //free quest resources
                                questCleanUp();
                                // Clicking the followed quest's box stops following it. The value
                                // -1 is the same "none" state that removeFromQuestList leaves.
                                currentQuest = -1;
                                break;
                            }
                            else
                            {
                                //Enable Quest
                                int newQuest = questIndices[i];
                                // questCleanUp reads currentQuest, so it must run while the old
                                // quest is still set. For quest 99 it also calls
                                // removeFromQuestList, which can shift the lists. That is why the
                                // new number is read beforehand and the loop exits right after.
                                questCleanUp();
                                currentQuest = newQuest;
                                // Runs the start-up steps for the new quest, such as spawning
                                // enemies or setting the tile the player must reach.
                                QuestInitialize();

                                //so player cannot use trophy
                                trophyTimer = 0.0f;
                                // Leaving the loop here keeps the rest of the walk from running on
                                // lists that cleanup may have changed.
                                break;
                            }
                        }
                        // Moves to the next row: 30 for the title plus 30 per description line.
                        // For example, quest 4 has two lines, so the next entry starts 90 lower,
                        // while quest 1 moves it 60.
                        startPosition.Y = startPosition.Y + 30 + (30 * GetNumber_QuestDescriptions(questIndices[i]));
                    }
                }
            }

            // Resets the walking cursor, which the entry loop moved, back to the scroll offset
            // plus the background position.
            startPosition = DefaultStartPosition;
            startPosition = startPosition + BGPosition;
            Completed_StartPosition = Completed_DefaultStartPosition;
            Completed_StartPosition = Completed_StartPosition + BGPosition;
            // Stored only at the end, so the press-edge test sees a change only once per click.
            oldMouse = currentMouse;

            return true;

        }

        /// <summary>
        /// Adds an accepted quest to the journal. A number of -1 adds nothing. Any number above 20
        /// counts as a side quest and is withdrawn from the offer list; List.Remove removes only
        /// its first copy and does nothing if the number is absent.
        /// </summary>
        public static void AddQuest(string QuestTitle, int QuestIndex)
        {
            // The title and number are added together so the two lists keep the same length.
            if (QuestIndex != -1)
            {
                questList.Add(QuestTitle);
                questIndices.Add(QuestIndex);
            }
            if (QuestIndex > 20)
            {
                AvailableSideQuestIndices.Remove(QuestIndex);
            }
        }

        /// <summary>
        /// Reports whether any offered side quest belongs to the dock/port pair the player is at,
        /// without the guild/tavern split. Both dock and port must match. The tests run in a fixed
        /// order, and the first match returns.
        /// </summary>
        public static bool checkSideQuestAvailability()
        {
            // Quests 25 and 28 test the same dock/port pair, so either being offered gives true
            // there.
            if (AvailableSideQuestIndices.Contains(23))
            {
                if (Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(25))
            {
                if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(26))
            {
                if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 3)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(28))
            {
                if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(21))
            {
                if (Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(22))
            {
                if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 1)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(24))
            {
                if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 0)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(27))
            {
                if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 3)
                {
                    return true;
                }
            }

            if (AvailableSideQuestIndices.Contains(29))
            {
                if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 2)
                {
                    return true;
                }
            }



            return false;
        }

        /// <summary>
        /// Same test as the overload above, split by the flag into the merchant guild set (23, 25,
        /// 26, 28) and the tavern set (21, 22, 24, 27, 29). On a match it loads that quest's
        /// dialogue, switches to the visitor state and returns true. Otherwise it leaves gameState
        /// untouched.
        /// </summary>
        public static bool checkSideQuestAvailability(bool MerchantQuildVsTavernFlag, ref GameStates gameState)
        {
            if (MerchantQuildVsTavernFlag)
            {

                if (AvailableSideQuestIndices.Contains(23))
                {
                    if (Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2)
                    {
                        // The dialogue path is the quest number under the Quest folder. The
                        // completion dialogues in questUpdate use the same folder with an "_f"
                        // suffix.
                        Dialogue_Handler.StaticIntialization("\\Quest\\23");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(25))
                {
                    if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\25");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(26))
                {
                    if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 3)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\26");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(28))
                {
                    // Quest 28 shares its dock/port pair with quest 25, which is checked first.
                    // When both are offered, 25's dialogue opens and 28 stays offered.
                    if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\28");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }
            }
            else
            {
                //Tavern quests
                if (AvailableSideQuestIndices.Contains(21))
                {
                    // The tavern branch uses the same dock/port tests as the merchant guild
                    // branch, each against its own quest numbers.
                    if (Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\21");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(22))
                {
                    if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 1)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\22");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(24))
                {
                    if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\24");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(27))
                {
                    if (Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 3)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\27");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }

                if (AvailableSideQuestIndices.Contains(29))
                {
                    if (Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\29");
                        gameState = GameStates.MerchanntGuildVisitor;
                        return true;
                    }
                }
            }

            // Reached when nothing on offer matches here, and gameState is left as the caller
            // passed it.
            return false;
        }

        /// <summary>
        /// Uses strict comparisons, so a mouse exactly on a left or top edge, or at X + Width or Y
        /// + Height, is outside.
        /// </summary>
        static bool CheckIfMouseInRectangle(Rectangle rec)
        {
            if (currentMouse.X > rec.X && currentMouse.X < rec.X + rec.Width && currentMouse.Y > rec.Y && currentMouse.Y < rec.Y + rec.Height)
                return true;
            else
                return false;        
        }
    
        /// <summary>
        /// Number of description lines DrawQuestDescriptions draws under each title. Update uses it
        /// to space rows, so the two must agree. The cases returning 2 (4, 6, 8, 16, 26, 27, 29)
        /// are exactly the two-line cases there.
        /// </summary>
        static int GetNumber_QuestDescriptions(int questIndex)
        {
            switch (questIndex)
            {
                case 1: return 1; //bogdan at Cey
                case 2: return 1; // Dion at Afr
                case 3: return 1; // Namarcius
                case 4: return 2; // Escort
                case 5: return 1; // Afrova
                case 6: return 2; // Escort
                case 7: return 1; // Cey
                case 8: return 2; // Gold
                case 9: return 1; // Tiropium
                case 10: return 1; // Engeos
                case 11: return 1;// Afrova
                case 12: return 1;// Ibul
                case 13: return 1;// Bolitia
                case 14: return 1;// Ibul
                case 15: return 1;// Tyrasus
                case 16: return 2;// Utius
                case 17: return 1; //Tyrasus
                case 18: return 1; // Danagini
                case 19: return 1; // Afrova
                case 20: return 1; // Afrova
                case 21: return 1; // Ceylenus
                case 22: return 1; // Ibul
                case 23: return 1; // Ibul
                case 24: return 1; // Engeos
                case 25: return 1; // bolitia
                case 26: return 2; // judicus
                case 27: return 2; // bolitia
                case 28: return 1; // Danagini
                case 29: return 2; // Tyrasus

                // Any other number, including 99 or -1, reserves one description row even though
                // nothing is drawn for it.
                default: return 1;
            }
        }
        #endregion

        #region Draw Handling
        //Create all the Background images 
        public static void DrawIntialize()
        {
            // Creates the journal menu and the textures used by Update and Draw. Call it before
            // either of them. DrawCleanUP releases these references again.
            questJournal = new Menu_Manager("quest journal");
            // The background position is taken once, so a menu that moves its background later is
            // not followed here.
            BGPosition = questJournal.getBGPosition();

            // Default offsets inside the background: the completed list sits in a column to the
            // right of the active list, and both start at the same height.
            Completed_DefaultStartPosition = new Vector2(620, 125);
            Completed_StartPosition = Completed_DefaultStartPosition;
            DefaultStartPosition = new Vector2(30, 125);
            startPosition = DefaultStartPosition;

            //Background adjustment
            startPosition = startPosition + BGPosition;
            // Both walking cursors now hold absolute coordinates, ready for the first Update or
            // Draw.
            Completed_StartPosition = Completed_StartPosition + BGPosition;

            //button Textures
            ScrollButonUp = Asset_Handler.getTextureFromFilePath(".\\Content\\Menu\\Textures\\up arrow.xnb");
            // Paths are loaded directly as .xnb files through Asset_Handler.
            ScrollButtonDown = Asset_Handler.getTextureFromFilePath(".\\Content\\Menu\\Textures\\down arrow.xnb");

            //Quest objective textures
            unChecked = Asset_Handler.getTextureFromFilePath(".\\Content\\Menu\\Textures\\checkbox unchecked.xnb");
            // The checked and unchecked boxes are drawn at the same spot, and row spacing uses the
            // unchecked box's width.
            Checked = Asset_Handler.getTextureFromFilePath(".\\Content\\Menu\\Textures\\checkbox checked.xnb");
        }

        /// <summary>
        /// Drops the references set by DrawIntialize. After this, Update and Draw dereference null
        /// until DrawIntialize runs again, while the quest lists themselves are kept.
        /// </summary>
        public static void DrawCleanUP()
        {
            questJournal = null;
            ScrollButonUp = null;
            ScrollButtonDown = null;
            unChecked = null;
            Checked = null;
        }

        /// <summary>
        /// Draws the journal in three layers: the menu background, then the buttons and lists in
        /// one sprite batch under globalTrans2D, then the cursor. Rows are clipped by their Y so
        /// only those from 200 to 500 show, and the walking cursors are reset at the end.
        /// </summary>
        public static void Draw(ref SpriteBatch spriteBatch, ref SpriteFont spriteFont)
        {
            //Draw all things with lower depth values
            questJournal.Draw(false);

            //Draw highest depth values last
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTrans2D);

            // Positions are untransformed. The batch's transform matrix places them on screen,
            // matching the mapping CalculateBoundingRectangle uses for clicks.
            spriteBatch.Draw(ScrollButonUp, scrollButtonPosition_questUp, Color.White);
            spriteBatch.Draw(ScrollButtonDown, scrollButtonPosition_questDown, Color.White);
            spriteBatch.Draw(ScrollButonUp, scrollButtonPosition_CompletedUp, Color.White);
            spriteBatch.Draw(ScrollButtonDown, scrollButtonPosition_CompletedDown, Color.White);

            //Draw the on-going quests
            for (int i = 0; i < questList.Count; i++)
            {
                //Draw the check or uncheck box
                if (questIndices[i] != currentQuest)
                {
                    // Rows outside Y 200 to 500, inclusive, are skipped but still advance the
                    // cursor, which is how scrolling hides entries.
                    if (startPosition.Y >= 200 && startPosition.Y <= 500)
                        spriteBatch.Draw(unChecked, startPosition, Color.White);
                }
                else
                {
                    if (startPosition.Y >= 200 && startPosition.Y <= 500)
                        spriteBatch.Draw(Checked, startPosition, Color.White);
                }

                //Draw the Quest title
                startPosition.X = startPosition.X + unChecked.Width;
                //draw the Quest title
                if (startPosition.Y >= 200 && startPosition.Y <= 500)
                    spriteBatch.DrawString(spriteFont, questList[i], startPosition, Color.Black);

                //draw the Quest discriptions
                startPosition.X = startPosition.X + 30;
                // The description starts one row below the title, indented by the checkbox width
                // plus 30.
                startPosition.Y = startPosition.Y + 30;
                if (startPosition.Y >= 200 && startPosition.Y <= 500)
                    DrawQuestDescriptions(questIndices[i], ref spriteBatch, ref spriteFont);

                //Reset values
                startPosition.X = startPosition.X - 30;
                // Moves to the next entry's row. For two-line descriptions, DrawQuestDescriptions
                // has already moved startPosition one row further, so the total matches
                // GetNumber_QuestDescriptions.
                startPosition.Y = startPosition.Y + 30;
                startPosition.X = startPosition.X - unChecked.Width;
            }


            //Draw the completed Quests
            for (int i = 0; i < completedList.Count; i++)
            {
                //draw the Quest title
                if (Completed_StartPosition.Y >= 200 && Completed_StartPosition.Y <= 500)
                    spriteBatch.DrawString(spriteFont, completedList[i], Completed_StartPosition, Color.Gray);

                // Completed titles are one row each, with no checkbox or description.
                Completed_StartPosition.Y = Completed_StartPosition.Y + 30;
            }
            // The batch must end before the menu draws its cursor, which uses its own drawing.
            spriteBatch.End();

            //Clean up
            startPosition = DefaultStartPosition;
            // Resets the cursors moved by the loops so the next Update hit test starts from the
            // top row.
            startPosition = startPosition + BGPosition;
            Completed_StartPosition = Completed_DefaultStartPosition;
            Completed_StartPosition = Completed_StartPosition + BGPosition;

            //Draw all things with higher depth values
            questJournal.DrawCursor(true);
        }

        
        //Helpers
        static void DrawQuestDescriptions(int questIndex, ref SpriteBatch spriteBatch, ref SpriteFont spriteFont)
        {
            // Draws the description text at the shared startPosition that Draw has already moved.
            // Two-line cases move it down 30 themselves before the second line, and Draw relies on
            // that to place the next entry.
            switch (questIndex)
            {
                //Start of quests
                case 1:
                    spriteBatch.DrawString(spriteFont, "Speak to Bogdan at Ceylenis", startPosition, Color.Black);
                    break;

                case 2:
                    spriteBatch.DrawString(spriteFont, "Convince Dion to join you at Afrova", startPosition, Color.Black);
                    break;

                case 3:
                    spriteBatch.DrawString(spriteFont, "Get your first quest from Bogdan at Namarcius", startPosition, Color.Black);
                    break;

                case 4:
                    // Gray marks a finished step. Here the escort line turns gray once its escort
                    // has completed, while the return step stays black.
                    if (doneEscortShip_Q4)
                        spriteBatch.DrawString(spriteFont, "Escort merchant ship to Ceylenis", startPosition, Color.Gray);
                    else
                        spriteBatch.DrawString(spriteFont, "Escort merchant ship to Ceylenis", startPosition, Color.Black);

                    // Moves the shared cursor for the second line. Draw's own step adds the
                    // remaining 30 afterward.
                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Get back to Namarcius for reward", startPosition, Color.Black);
                    break;

                case 5:
                    spriteBatch.DrawString(spriteFont, "Obtain another assignment from Christopher at Afrova", startPosition, Color.Black);
                    break;

                case 6:
                    if (doneEscortShip_Q6)
                        spriteBatch.DrawString(spriteFont, "Escort merchant ship to Namarcius", startPosition, Color.Gray);
                    else
                        spriteBatch.DrawString(spriteFont, "Escort merchant ship to Namarcius", startPosition, Color.Black);

                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Get back to Afrova for reward", startPosition, Color.Black);
                    break;

                case 7:
                    spriteBatch.DrawString(spriteFont, "Visit unofficial merchant group at Ceylenis", startPosition, Color.Black);
                    break;

                case 8:
                    // The gold line turns gray once the player holds at least 10,000. The same
                    // test gates completion in questUpdate.
                    if (PlayerShip.GoldCoins < 10000)
                        spriteBatch.DrawString(spriteFont, "Collect 10,000 gold for merchant pass", startPosition, Color.Black);
                    else
                        spriteBatch.DrawString(spriteFont, "Collect 10,000 gold for merchant pass", startPosition, Color.Gray);
                    
                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Go to Ceylenis", startPosition, Color.Black);
                    break;

                case 9:
                    spriteBatch.DrawString(spriteFont, "Visit Tiropium and grab Mikhael's contract", startPosition, Color.Black);
                    break;

                case 10:
                    spriteBatch.DrawString(spriteFont, "Take merchant ship to Engeos", startPosition, Color.Black);
                    break;

                case 11:
                    spriteBatch.DrawString(spriteFont, "Visit Afrova to talk to Dalrilin's old friend", startPosition, Color.Black);
                    break;

                case 12:
                    spriteBatch.DrawString(spriteFont, "Go to Ibul and talk to the Pirate king", startPosition, Color.Black);
                    break;

                case 13:
                    spriteBatch.DrawString(spriteFont, "Kill the nasty pirates near Bolitia", startPosition, Color.Black);
                    break;

                case 14:
                    spriteBatch.DrawString(spriteFont, "Go back to Bernadino for reward", startPosition, Color.Black);
                    break;

                case 15:
                    spriteBatch.DrawString(spriteFont, "Approach the King at Tyrasus", startPosition, Color.Black);
                    break;

                case 16:
                    if (doneEscortShip_Q16)
                        spriteBatch.DrawString(spriteFont, "Transfer the royal wedding gifts to Utius", startPosition, Color.Gray);
                    else
                        spriteBatch.DrawString(spriteFont, "Transfer the royal wedding gifts to Utius", startPosition, Color.Black);

                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Get back to Tyrasus for reward", startPosition, Color.Black);
                    break;

                case 17:
                    spriteBatch.DrawString(spriteFont, "Go back to Ibul", startPosition, Color.Black);
                    break;

                case 18:
                    spriteBatch.DrawString(spriteFont, "Kill the Jin's minions near Dangani", startPosition, Color.Black);
                    break;

                case 19:
                    spriteBatch.DrawString(spriteFont, "Visit your father at Afrova", startPosition, Color.Black);
                    break;

                case 20:
                    spriteBatch.DrawString(spriteFont, "Go back to Afrova", startPosition, Color.Black);
                    break;

                case 21:
                    spriteBatch.DrawString(spriteFont, "Take Charna to Ceylenis", startPosition, Color.Black);
                    break;

                case 22:
                    spriteBatch.DrawString(spriteFont, "Kill the pirates near Ibul who killed Moa's son", startPosition, Color.Black);
                    break; 
                
                case 23:
                    spriteBatch.DrawString(spriteFont, "Fetch 20 rubies, 10 Emeralds and 5 pearls to Poop at Ibul", startPosition, Color.Black);
                    break;

                case 24:
                    spriteBatch.DrawString(spriteFont, "Take Azhar and his crew of scientists to Tiropium and Engeos", startPosition, Color.Black);
                    break;

                case 25:
                    spriteBatch.DrawString(spriteFont, "Bring 1 bead, 1 papyrus, 1 myrrh and 1 ivory to Jalapeno at Bolitia", startPosition, Color.Black);
                    break;

                case 26:
                    // Shows the remaining waves as 5 minus waveCounter, and turns gray once the
                    // count reaches 5.
                    if (waveCounter < 5)
                        spriteBatch.DrawString(spriteFont, "Kill " + (5 - waveCounter) + "Eagle and Whale ships", startPosition, Color.Black);
                    else
                        spriteBatch.DrawString(spriteFont, "Kill " + (5 - waveCounter) + "Eagle and Whale ships", startPosition, Color.Gray);

                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Report back to Atila at judicus", startPosition, Color.Black);
                    break;

                case 27:
                    // Shows how many of the 10 barrels are left, and turns gray once 10 are picked
                    // up.
                    if (barrelsPickedUp < 10)
                        spriteBatch.DrawString(spriteFont, "Find " + (10 - barrelsPickedUp) + "lost pages in Barrels", startPosition, Color.Black);
                    else
                        spriteBatch.DrawString(spriteFont, "Find " + (10 - barrelsPickedUp) + "lost pages in Barrels", startPosition, Color.Gray);

                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Report back to Gilbert at Bolitia", startPosition, Color.Black);
                    break;

                case 28:
                    spriteBatch.DrawString(spriteFont, "Give 10,000 gold to Almas at Danagini to unlock Ivory", startPosition, Color.Black);
                    break;

                case 29:
                    // Uses waveCounter, which quest 29 fills from enemy kills rather than spawned
                    // waves.
                    if (waveCounter < 5)
                        spriteBatch.DrawString(spriteFont, "Kill pirates and collect " + (5 - waveCounter) + "blue rubies", startPosition, Color.Black);
                    else
                        spriteBatch.DrawString(spriteFont, "Kill pirates and collect " + (5 - waveCounter) + "blue rubies", startPosition, Color.Gray);

                    startPosition.Y = startPosition.Y + 30;
                    spriteBatch.DrawString(spriteFont, "Visit Tagarina at Tyrasus", startPosition, Color.Black);
                    break;

                // Unknown numbers draw nothing, although the row still reserves one line.
                default:
                    break;
            }
           
        }
        #endregion

        //method to get the description of the current quest
        public static string getQuestDescriptions()
        {
            // Returns one short line for the followed quest, with newlines for a narrow display.
            // For two-step quests it shows only the step still open, chosen by the same flags and
            // counters Draw uses. Zero, -1 and any other unknown number give "NONE".
            switch (currentQuest)
            {
                case 1:
                    return "Speak to Bogdan at \nCeylenis";

                case 2:
                    return "Convince Dion to join you\n at Afrova";

                case 3:
                    return "Get your first quest from\n Bogdan at Namarcius";

                case 4:
                    // After the escort is flagged done, only the return step is shown.
                    if (doneEscortShip_Q4)
                        return "Get back to Namarcius\n for reward";
                    else
                        return "Escort merchant ship to\n Ceylenis";

                case 5:
                    return "Obtain another assignment\n from Christopher at Afrova";

                case 6:
                    if (doneEscortShip_Q6)
                        return "Get back to Afrova\n for reward";
                    else
                        return "Escort merchant ship to\n Namarcius";

                case 7:
                    return "Visit unofficial merchant\n group at Ceylenis";

                case 8:
                    // Switches to the travel step once the gold target is held, using the same
                    // 10,000 threshold as questUpdate.
                    if (PlayerShip.GoldCoins < 10000)
                        return "Collect 10,000 gold for\n merchant pass";
                    else
                        return "Go to Ceylenis";

                case 9:
                    return "Visit Tiropium and grab\n Mikhael's contract";

                case 10:
                    return "Take merchant ship to\n Engeos";

                case 11:
                    return "Visit Afrova to talk to\n Dalrilin's old friend";

                case 12:
                    return "Go to Ibul and talk to\n the Pirate king";

                case 13:
                    return "Kill the nasty pirates\n near Bolitia";

                case 14:
                    return "Go back to Ibul \nfor reward";

                case 15:
                    return "Approach the King at \nTyrasus";

                case 16:
                    if (doneEscortShip_Q16)
                        return "Get back to Tyrasus\n for reward";
                    else
                        return "Transfer the royal \nwedding gifts to Utius";

                case 17:
                    return "Go back to Ibul";

                case 18:
                    return "Kill the Jin's minions \n near Danagini";

                case 19:
                    return "Visit your father \nat Afrova";

                case 20:
                    return "Go back to Afrova";

                case 21:
                    return "Take Charna to Ceylenis";

                case 22:
                    return "Kill the pirates near \nIbul who killed Moa's son";

                case 23:
                    return "Fetch items to Poop\n at Ibul";

                case 24:
                    return "Take Azhar and his crew \nof scientists to \nTiropium and Engeos";

                case 25:
                    return "Fetch items to Jalapeno\n at Bolitia";

                case 26:
                    // For example, with waveCounter at 3 the text is built from 5 - 3 = 2.
                    if (waveCounter < 5)
                        return "Kill " + (5 - waveCounter) + "Eagle and Whale ships";
                    else
                        return "Report back to Atila at judicus";

                case 27:
                    if (barrelsPickedUp < 10)
                        return "Find " + (10 - barrelsPickedUp) + "lost pages in Barrels";
                    else
                        return "Report back to Gilbert at Bolitia";

                case 28:
                    return "Give 10,000 gold to Almas at \nDanagini to unlock Ivory";

                case 29:
                    if (waveCounter < 5)
                        return "Kill pirates and collect " + (5 - waveCounter) + "blue rubies";
                    else
                        return "Visit Tagarina at Tyrasus";

                // Also returned for 0, the fresh-game value, and -1, the value after completion or
                // deselection.
                default:
                    return "NONE";
            }
        }
        //method to remove things from quest list
        public static void removeFromQuestList(bool add2Completed)
        {
            // Removes the first journal entry whose number equals currentQuest, and can copy its
            // title to the completed list. It then unlocks trophy 7 if trophyTimer is below 60 and
            // sets currentQuest to -1, even when no entry matched.
            for (int i = 0; i < questList.Count; i++)
            {
                // Only one entry is removed: if the same quest number appears twice, the later
                // copy stays.
                if (questIndices[i] == currentQuest)
                {
                    //put the quest on the completed list
                    if(add2Completed)
                        completedList.Add(questList[i]);

                    //Pop the active quest
                    questList.RemoveAt(i);
                    // The number is removed at the same index as the title so the parallel lists
                    // stay aligned.
                    questIndices.RemoveAt(i);
                    break;
                }
            }
            
            //unlocking trophy
            if(trophyTimer < 60.0f)
                TrophiesScreen.unlockTrophy(7);

            //Kill any existing quest
            currentQuest = -1;
        }

         /// <summary>
         /// Lets other code ask whether the mouse is over the journal menu, for example to keep a
         /// click from reaching the game world.
         /// </summary>
         public static bool checkIfScreenContainsMouse()
        {
            return questJournal.isMouseONMenu();
        }

        //Methods to intialize and clean up things for some of the quests
        static void QuestInitialize()
        {
            // Start-up steps for currentQuest, run on load and when a quest is picked from the
            // journal. Escort and combat quests set the tile and level the player must reach and
            // clear isPlayerInRightPlace. Quests 26, 27 and 29 reset their counters, and numbers
            // without a case restore the default spawn target.
            switch(currentQuest)
            {
                case 4:
                    // Once the escort is done, there is nothing left to set up, so the position
                    // wait is skipped.
                    if (doneEscortShip_Q4)
                        isPlayerInRightPlace = true;
                    else
                    {
                        isPlayerInRightPlace = false;
                        // questUpdate pauses until the player's tile and level match these values.
                        playerSpawnID = 236;
                        playerSpawnLevelID = 1;
                    }
                    break;

                case 6:
                    if (doneEscortShip_Q6)
                        isPlayerInRightPlace = true;
                    else
                    {
                        isPlayerInRightPlace = false;
                        playerSpawnID = 2145;
                        playerSpawnLevelID = 1;
                    }
                    break;

                case 10:
                    if (doneEscortShip_Q10)
                        isPlayerInRightPlace = true;
                    else
                    {
                        isPlayerInRightPlace = false;
                        playerSpawnID = 2089;
                        playerSpawnLevelID = 2;
                    }
                    break;

                case 13:
                    //make a bunch of pirates hide
                    isPlayerInRightPlace = false;
                    // Clears existing enemies before spawning this quest's four at fixed tiles.
                    // checkPlayerinRightPlace repeats the same spawn once the player arrives.
                    EnemyManager.removeALLRobots();
                    Spawner.AddEnemy("slam_03pirateship", 2031);
                    Spawner.AddEnemy("slam_03fairy", 2028);
                    Spawner.AddEnemy("slam_03noah", 2033);
                    Spawner.AddEnemy("slam_03ghostship", 2026);
                    // Repeats the flag set at the top of this case, which the spawns in between do
                    // not change.
                    isPlayerInRightPlace = false;
                    playerSpawnID = 2020;
                    playerSpawnLevelID = 3;
                    break;

                case 16:
                    if (doneEscortShip_Q16)
                        isPlayerInRightPlace = true;
                    else
                    {
                        isPlayerInRightPlace = false;
                        playerSpawnID = 36;
                        playerSpawnLevelID = 3;
                    }
                    break;

                // No enemies are spawned here. They appear in checkPlayerinRightPlace when the
                // player reaches the target.
                case 18:
                    isPlayerInRightPlace = false;
                    playerSpawnID = 2020;
                    playerSpawnLevelID = 4;
                    break;

                // Leaves the flag and spawn target as they were. Quest 21 needs only a docking
                // check in questUpdate.
                case 21:
                    break;

                case 22:
                    isPlayerInRightPlace = false;
                    playerSpawnID = 2020;
                    playerSpawnLevelID = 3;
                    break;

                // Keyed on doneEscortShip_Q24, the second leg, so a quest 24 with only its first
                // leg done still waits for the position.
                case 24:
                    if (doneEscortShip_Q24)
                        isPlayerInRightPlace = true;
                    else
                    {
                        isPlayerInRightPlace = false;
                        playerSpawnID = 236;
                        playerSpawnLevelID = 1;
                    }
                    break;

                case 26:

                    // Wave count restarts at zero, and the first pair of enemies is spawned right
                    // away near the player.
                    waveCounter = 0;
                    EnemyManager.removeALLRobots();
                    // The two range arguments are built around the player's current tile.
                    int playerTile = PlayerShip.getTile();
                    Spawner.AddEnemy("slam_03fairy", Grid.getRandomNonCollidingTile(playerTile + 10, playerTile - 10));
                    Spawner.AddEnemy("slam_03noah", Grid.getRandomNonCollidingTile(playerTile + 10, playerTile - 10));
                    break;

                case 27:
                    barrelsPickedUp = 0;
                    break;

                case 29:
                    waveCounter = 0;
                    // Takes the kill total now as a baseline, so only kills made after the quest
                    // starts count.
                    numEnemiesKilled = (uint)EnemyManager.getNumberOfEneKilled();
                    break;

                default:
                    // Restores the default spawn target and clears the wait, so a previous quest's
                    // position wait does not carry over.
                    isPlayerInRightPlace = true;
                    playerSpawnID = 2030;
                    playerSpawnLevelID = 0;
                    break;
            }
        }

        /// <summary>
        /// Undoes what a quest left behind before another replaces it: escorts not yet delivered
        /// are cancelled, quest enemies are removed, and counters are reset. It reads currentQuest,
        /// so callers must run it before changing that field.
        /// </summary>
        public static void questCleanUp()
        {
            switch (currentQuest)
            {
                case 4:
                    // An escort whose delivery has already completed is left alone. Only an
                    // unfinished one is cancelled.
                    if (!doneEscortShip_Q4)
                        Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);

                    break;

                case 6:
                    if (!doneEscortShip_Q6)
                        Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);

                    break;

                case 10:
                    if (!doneEscortShip_Q10)
                        Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);

                    break;

                case 13:
                    // Removes the enemies spawned for this combat quest.
                    EnemyManager.removeALLRobots();
                    break;

                case 16:
                    if (!doneEscortShip_Q16)
                        Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);

                    break;

                case 18:
                    EnemyManager.removeALLRobots();
                    break;

                case 22:
                    EnemyManager.removeALLRobots();
                    break;

                case 24:
                    if (!doneEscortShip_Q24)
                        Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);
                    // The first-leg flag is cleared, so starting quest 24 again begins with the
                    // first leg.
                    doneEscortShip_Q241 = false;

                    break;

                case 26:

                    waveCounter = 0;
                    EnemyManager.removeALLRobots();
                    break;

                case 27:
                    barrelsPickedUp = 0;
                    break;

                case 29:
                    waveCounter = 0;
                    break;

                case 99:
                    //Inplace to take care of Q99
                    Merchant_Handler.setQuestState(QUEST_STATUS.CANCELLED);
                    // This also sets currentQuest to -1, and Update then writes the new quest over
                    // it.
                    removeFromQuestList(false);
                    doneEscortShip_Q99 = false;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Per-frame check of the followed quest. On success, each case loads the completion
        /// dialogue, sets the visitor state, removes the quest through removeFromQuestList and pays
        /// rewards or unlocks items and side quests. Because currentQuest then becomes -1, later
        /// frames do nothing until another quest is set.
        /// </summary>
        public static void questUpdate(SHIPSTATUS status, ref GameStates gameState, ref uint LevelID, float elapsedTime)
        {
            // Grows every frame, whether or not a quest is followed. The trophy 6 check below runs
            // each frame while exactly 27 titles are completed.
            trophyTimer = trophyTimer + elapsedTime;

            //unlock trophy for completing 27 quests
            if (completedList.Count == 27)
                TrophiesScreen.unlockTrophy(6);

            switch (currentQuest)
            {
                //Start of quests
                case 1:
                    // Succeeds only while docked at one dock index of one port, and both values
                    // must match.
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\2");
                        gameState = GameStates.MerchanntGuildVisitor;
                        // Passing true copies the title to the completed list before currentQuest
                        // is cleared.
                        removeFromQuestList(true);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 2:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\3");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        // Gold, XP and the floating message are applied together, and the message
                        // text matches the amount added.
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins + 3000;
                        PlayerShip.XP += 25;
                        PlayerShip.setMessage("+3000", 1);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 3:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\4");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 4:
                    // Until the player reaches the target tile and level set by QuestInitialize,
                    // the quest sets the game state to pause. Once reached, the flag stays true
                    // and the check is no longer made.
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        // The escort state is read once per frame and used for all tests below.
                        QUEST_STATUS questStatus = Merchant_Handler.getQuestState();

                        // The done flag is set before the assignment test, so a completed escort
                        // is not assigned again.
                        if (questStatus == QUEST_STATUS.COMPLETED)
                            doneEscortShip_Q4 = true;

                        // Any state other than undertaken, while the escort is not done, assigns
                        // it again, so a cancelled or failed escort restarts.
                        if (questStatus != QUEST_STATUS.UNDERTAKEN && !doneEscortShip_Q4)
                            Merchant_Handler.AssignToQuest(1, 0, 2);
                        // After the escort, the reward needs docking at a separate dock/port pair.
                        if (doneEscortShip_Q4 && status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 0)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\5");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.GoldCoins = PlayerShip.GoldCoins + 1500;
                            PlayerShip.XP += 15;
                            PlayerShip.setMessage("+1500 Gold", 1);
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;

                case 5:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\6");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins + 3000;
                        PlayerShip.XP += 20;
                        PlayerShip.setMessage("+3000 Gold", 1);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 6:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        QUEST_STATUS questStatus = Merchant_Handler.getQuestState();

                        // For quest 6 the assignment test runs before the done flag is set, so the
                        // COMPLETED state is excluded here to avoid assigning again on the frame
                        // the escort finishes.
                        if (questStatus != QUEST_STATUS.UNDERTAKEN && questStatus != QUEST_STATUS.COMPLETED && !doneEscortShip_Q6)
                            Merchant_Handler.AssignToQuest(1, 0, 1);

                        if (questStatus == QUEST_STATUS.COMPLETED)
                            doneEscortShip_Q6 = true;

                        if (doneEscortShip_Q6 && status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\7");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.GoldCoins = PlayerShip.GoldCoins + 5000;
                            PlayerShip.XP += 40;
                            PlayerShip.setMessage("+5000 Gold", 1);
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;

                case 7:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\8");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        // Completing quest 7 puts side quest 21 on offer.
                        AvailableSideQuestIndices.Add(21);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 8:
                    // The gold check is part of the docking test. Docking with less than 10,000
                    // does nothing, and the 10,000 is taken only on success.
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && PlayerShip.GoldCoins >= 10000 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\9");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins - 10000;
                        PlayerShip.XP += 150;
                        // Unlocks the next zone and shows its notification texture for the timer's
                        // duration.
                        PlayerShip.Zone2Unlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\zone2.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 9:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 1)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\10");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        AvailableSideQuestIndices.Add(24);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;


                case 10:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        QUEST_STATUS questStatus = Merchant_Handler.getQuestState();

                        if (questStatus != QUEST_STATUS.UNDERTAKEN && questStatus != QUEST_STATUS.COMPLETED && !doneEscortShip_Q10)
                            Merchant_Handler.AssignToQuest(2, 1, 1);

                        // Quest 10 finishes as soon as the escort completes, without a docking
                        // step. The done flag is set only then.
                        if (questStatus == QUEST_STATUS.COMPLETED)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\11");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.GoldCoins = PlayerShip.GoldCoins + 7000;
                            PlayerShip.XP += 60;
                            PlayerShip.setMessage("+7000 Gold", 1);
                            doneEscortShip_Q10 = true;
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;

                case 11:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\12");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        AvailableSideQuestIndices.Add(22);
                        PlayerShip.Zone3Unlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\zone3.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 12:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\13");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 13:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        // The quest completes when no enemies remain, which counts every enemy
                        // EnemyManager holds, not only the ones spawned for it.
                        if (EnemyManager.getNumberOfEnemies() == 0)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\14");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;


                case 14:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\15");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        // Completing quest 14 puts two side quests on offer at once.
                        AvailableSideQuestIndices.Add(26);
                        AvailableSideQuestIndices.Add(27);
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins + 15000;
                        PlayerShip.XP += 90;
                        PlayerShip.setMessage("+15000 Gold", 1);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 15:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\16");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        PlayerShip.Zone4Unlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\zone4.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        AvailableSideQuestIndices.Add(25);
                        AvailableSideQuestIndices.Add(28);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 16:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        QUEST_STATUS questStatus = Merchant_Handler.getQuestState();

                        if (questStatus == QUEST_STATUS.COMPLETED)
                            doneEscortShip_Q16 = true;

                        if (questStatus != QUEST_STATUS.UNDERTAKEN && !doneEscortShip_Q16)
                            Merchant_Handler.AssignToQuest(3, 3, 2);

                        if (doneEscortShip_Q16 && status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 2)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\17");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            // Completing quest 16 puts side quest 23 on offer.
                            AvailableSideQuestIndices.Add(23);
                            PlayerShip.GoldCoins = PlayerShip.GoldCoins + 25000;
                            PlayerShip.XP += 100;
                            PlayerShip.setMessage("+25000 Gold", 1);
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;
                
                case 17:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\18");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 18:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        if (EnemyManager.getNumberOfEnemies() == 0)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\19");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            AvailableSideQuestIndices.Add(29);
                            PlayerShip.GoldCoins = PlayerShip.GoldCoins + 40000;
                            PlayerShip.XP += 130;
                            PlayerShip.setMessage("+40000 Gold", 1);
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;

                    break;

                case 19:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\20");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 21:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 0)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\21_f");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins + 2000;
                        PlayerShip.XP += 10;
                        PlayerShip.setMessage("+2000 Gold", 1);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 22:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        if (EnemyManager.getNumberOfEnemies() == 0)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\22_f");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.turquoiseUnlocked = true;
                            PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\turqoise.xnb");
                            PlayerShip.unlockNotificationTimer = 1.0f;
                            PlayerShip.XP += 30;
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;

                    break;

                case 23:
                    // All three item counts must be met at the same time while docked.
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 2 && Inventory.getCount(TRADE_ITEM.ruby) >= 20
                        && Inventory.getCount(TRADE_ITEM.emerald) >= 10 && Inventory.getCount(TRADE_ITEM.pearl) >= 5)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\23_f");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        // Removes the delivered amounts from the inventory after the quest is
                        // taken off the list.
                        Inventory.SellItems(TRADE_ITEM.ruby, 20, 0);
                        Inventory.SellItems(TRADE_ITEM.emerald, 10, 0);
                        Inventory.SellItems(TRADE_ITEM.pearl, 5, 0);
                        PlayerShip.ammo16Unlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\magic13.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        PlayerShip.XP += 50;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;
                case 24:
                    if (!isPlayerInRightPlace) checkPlayerinRightPlace(ref LevelID);
                    if (isPlayerInRightPlace)
                    {
                        QUEST_STATUS questStatus = Merchant_Handler.getQuestState();

                        // The first leg is assigned while it is not yet done and no escort is
                        // undertaken.
                        if (questStatus != QUEST_STATUS.UNDERTAKEN && !doneEscortShip_Q241)
                            Merchant_Handler.AssignToQuest(2, 1, 2);

                        // Once a leg completes, the first-leg flag is set. Away from one dock/port
                        // pair the second leg is assigned; at that pair, a completed escort marks
                        // the second leg done.
                        if (questStatus == QUEST_STATUS.COMPLETED)
                        {
                            doneEscortShip_Q241 = true;

                            // The check uses both dock and port. Being at either one alone still
                            // counts as away.
                            if (Ports.getNearestDockIndex() != 1 || Ports.getCurrentPortID() != 1)
                            {
                                //Assign the second part of the journey
                                if (questStatus != QUEST_STATUS.UNDERTAKEN && !doneEscortShip_Q24)
                                    Merchant_Handler.AssignToQuest(2, 1, 1);
                            }
                            else
                            {
                                // Reads the escort state again instead of using questStatus from
                                // the top of this case.
                                if (Merchant_Handler.getQuestState() == QUEST_STATUS.COMPLETED)
                                    doneEscortShip_Q24 = true;
                            }
                        }

                        // Completion needs only the second-leg flag, with no separate docking
                        // check.
                        if (doneEscortShip_Q24)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\24_f");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.XP += 45;
                            PlayerShip.muskUnlocked = true;
                            PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\musk.xnb");
                            PlayerShip.unlockNotificationTimer = 1.0f;
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    else
                        gameState = GameStates.pause;
                    break;

                case 25:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2
                        && Inventory.getCount(TRADE_ITEM.beads) >= 1 && Inventory.getCount(TRADE_ITEM.papyrus) >= 1 && Inventory.getCount(TRADE_ITEM.ivory) >= 1
                        && Inventory.getCount(TRADE_ITEM.myrrh) >= 1)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\25_f");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        Inventory.SellItems(TRADE_ITEM.beads, 1, 0);
                        Inventory.SellItems(TRADE_ITEM.papyrus, 1, 0);
                        Inventory.SellItems(TRADE_ITEM.ivory, 1, 0);
                        Inventory.SellItems(TRADE_ITEM.myrrh, 1, 0);
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins + 20000;
                        PlayerShip.XP += 35;
                        PlayerShip.setMessage("+20000 Gold", 1);
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 26:
                    // waveCounter counts waves spawned after the first, so reaching 5 happens on
                    // the fifth respawn, and after that only the report-back docking check runs.
                    if (waveCounter < 5)
                    {
                        if (EnemyManager.getNumberOfEnemies() == 0)
                        {
                            int playerTile = PlayerShip.getTile();
                            Spawner.AddEnemy("slam_03fairy", Grid.getRandomNonCollidingTile(playerTile + 10, playerTile - 10));
                            Spawner.AddEnemy("slam_03noah", Grid.getRandomNonCollidingTile(playerTile + 10, playerTile - 10));
                            // For example, the pair spawned in QuestInitialize is cleared and
                            // waveCounter becomes 1. After four more clears it reaches 5.
                            waveCounter++;
                        }
                    }
                    else
                    {
                        if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 3)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\26_f");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.cannon15Unlocked = true;
                            PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\cannon15.xnb");
                            PlayerShip.unlockNotificationTimer = 1.0f;
                            PlayerShip.XP += 100;
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    break;

                case 27:
                    // All 10 barrels must be collected before docking completes the quest.
                    if (barrelsPickedUp >= 10 && status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 2 && Ports.getCurrentPortID() == 2)
                    {
                        Dialogue_Handler.StaticIntialization("\\Quest\\27_f");
                        gameState = GameStates.MerchanntGuildVisitor;
                        removeFromQuestList(true);
                        PlayerShip.XP += 30;
                        PlayerShip.porcelinUnlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\porcelin.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 28:
                    if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 3 && Ports.getCurrentPortID() == 3
                        && PlayerShip.GoldCoins >= 10000)
                    {
                        // Here the gold is taken and the quest removed before the dialogue is
                        // loaded. The other cases load the dialogue first.
                        PlayerShip.GoldCoins = PlayerShip.GoldCoins - 10000;
                        removeFromQuestList(true);
                        PlayerShip.setMessage("-10000 Gold", 2);
                        Dialogue_Handler.StaticIntialization("\\Quest\\28_f");
                        gameState = GameStates.MerchanntGuildVisitor;
                        PlayerShip.XP += 70;
                        PlayerShip.ivoryUnlocked = true;
                        PlayerShip.unlockNotificationTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\notifications\\ivory.xnb");
                        PlayerShip.unlockNotificationTimer = 1.0f;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                case 29:
                    if (waveCounter < 5)
                    {
                        // Adds only the kills made since the last check, capped at 5. For example,
                        // with a baseline of 12 and 15 kills now, waveCounter goes from 0 to 3 and
                        // the baseline to 15. At 18 kills it would be min(5, 6) = 5.
                        int numTemp = EnemyManager.getNumberOfEneKilled();
                        if (numEnemiesKilled < numTemp)
                        {
                            waveCounter = Math.Min(5u, waveCounter + (uint)(numTemp - (int)numEnemiesKilled));
                            numEnemiesKilled = (uint)numTemp;
                        }
                    }
                    else
                    {
                        if (status == SHIPSTATUS.DOCKED && Ports.getNearestDockIndex() == 1 && Ports.getCurrentPortID() == 2)
                        {
                            Dialogue_Handler.StaticIntialization("\\Quest\\29_f");
                            gameState = GameStates.MerchanntGuildVisitor;
                            removeFromQuestList(true);
                            PlayerShip.XP += 200;
                            Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                        }
                    }
                    break;

                case 99:
                    // Quest 99 ends when the escort completes. Its title is removed without being
                    // added to the completed list.
                    if (Merchant_Handler.getQuestState() == QUEST_STATUS.COMPLETED)
                    {
                        removeFromQuestList(false);
                        doneEscortShip_Q99 = false;
                        Sound_Handler.Play("Event_Victory", SoundEmitterType.other);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets isPlayerInRightPlace from whether the player's tile and the current level both
        /// match the stored spawn target. On a match it respawns the enemy set of quests 13, 18 or
        /// 22.
        /// </summary>
        static void checkPlayerinRightPlace(ref uint currLevelID)
        {
            // Cleared first so a mismatch leaves it false and the caller keeps pausing.
            isPlayerInRightPlace = false;

            if(PlayerShip.getTile() == playerSpawnID && currLevelID == playerSpawnLevelID)
            {
                isPlayerInRightPlace = true;

                //recheck for just in case if any robots are still there 
                if (currentQuest == 18 || currentQuest == 13)
                {
                    // Clears whatever is there before spawning, so a repeated arrival does not
                    // stack enemies. Quests 13 and 18 use the same four ships at the same tiles.
                    EnemyManager.removeALLRobots();
                    Spawner.AddEnemy("slam_03pirateship", 2031);
                    Spawner.AddEnemy("slam_03fairy", 2028);
                    Spawner.AddEnemy("slam_03noah", 2033);
                    Spawner.AddEnemy("slam_03ghostship", 2026);
                }
                else if (currentQuest == 22)
                {
                    // Quest 22 uses its own set of three enemies at fixed tiles.
                    EnemyManager.removeALLRobots();
                    Spawner.AddEnemy("slam_02pirateship", 2031);
                    Spawner.AddEnemy("slam_02fairy", 2028);
                    Spawner.AddEnemy("slam_01pirateship", 2033);

                }
            }
        }

        /// <summary>
        /// Counts a barrel only while quest 27 is followed. Pickups at other times are ignored.
        /// </summary>
        public static void incrementBarrelsCollected()
        {
            if (currentQuest == 27) barrelsPickedUp = barrelsPickedUp + 1;
        }

       /// <summary>
       /// Returns the screen-space box that encloses the rectangle after the transform. All four
       /// corners are transformed, then the smallest box that holds them is taken. For example,
       /// with a 0.5 scale and no rotation, (775, 200, 40, 40) becomes (387, 100, 20, 20).
       /// </summary>
       static Rectangle CalculateBoundingRectangle(ref Rectangle rectangle)
        {
            //We calculate the transformed rectangle's position and size from the original rectangle and its transform
            //Vector2.Transform mulyiplies the coordinates with the matrix
            Vector2 topLeft = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 topRight = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 bottomLeft = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 bottomRight = new Vector2(rectangle.Right, rectangle.Bottom);
            // Vector2.Transform applies the full matrix, including translation, to each corner.
            Vector2.Transform(ref topLeft, ref globalTrans2D, out topLeft);
            Vector2.Transform(ref topRight, ref globalTrans2D, out topRight);
            Vector2.Transform(ref bottomLeft, ref globalTrans2D, out bottomLeft);
            Vector2.Transform(ref bottomRight, ref globalTrans2D, out bottomRight);

            //The transformed rectangle's boundaries can be calculated from the transformed rectangle's extremum coordinates
            Vector2 min = Vector2.Min(Vector2.Min(topLeft, topRight), Vector2.Min(bottomLeft, bottomRight));
            Vector2 max = Vector2.Max(Vector2.Max(topLeft, topRight), Vector2.Max(bottomLeft, bottomRight));

            //Create the new transformed rectangle
            return new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }
       
    }
}
