/*
 * Loads a quest's scripted conversation from a text file and steps through it one mouse click at a
 * time. It draws either a narration scroll or one or two character portraits with dialogue boxes.
 * StaticIntialization parses the file into the dialogues array and sets the paging state. Update
 * advances a page, then a dialogue, and at the end either chains to the next part of quest 15 or
 * returns false; Draw renders the current page from the same shared state. SetDrawRequiredParams
 * must run before Draw or DrawRandomDialogue, because it supplies the sprite batch, font,
 * transform and dialogue box texture they use, and a separate pair of methods picks and draws one
 * of twenty canned remarks with a speaker name.
 */
using System;
using System.Linq;
using System.IO;
using PhantasmLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;
namespace A_Dalrilin_Game
{
    /// <summary>
    /// One speech or narration block read from the dialogue file; its Lines are shown in pages of
    /// MaxNumberofLines lines each.
    /// </summary>
    struct dialogue
    {
        /// <summary>
        /// Index into Dialogue_Handler.characters for the speaker's portrait and name, or -1 for a
        /// narration block drawn on the scroll.
        /// </summary>
        public short characterIndex;//short because 0 to 32,768 diff characters. but for @ most u can make it char, 0 to 255 diff chars
        public string[] Lines;
        /// <summary>
        /// Page size, set while loading: 3 lines for a character's dialogue box, 14 for narration.
        /// </summary>
        public byte MaxNumberofLines;
    }
    /// <summary>
    /// All state is static, so only one conversation is active at a time, and loading another file
    /// overwrites the previous one.
    /// </summary>
    static class Dialogue_Handler
    {
       

        //Should only need one narration scroll texture
        private static Texture2D NarrationScroll;

        //Per quest or per dialogue changes
        private static Texture2D BG;//for narration and dialogue;

        //Shuld only require one dialogue bg texture
        private static Texture2D DialogBG;
      
        //Shuld only require one char for a chat session
        private static Texture2D[] characters;

       
        /// <summary>
        /// Every block of the loaded file in order; currentDialog indexes it, and whether that
        /// index is even or odd decides which side Draw uses.
        /// </summary>
        private static dialogue[] dialogues;
        private static ushort currentDialog;
        private static string questTitle;
        private static int questIndex;
        /// <summary>
        /// Top-left corner of the narration scroll texture, set in StaticIntialization.
        /// </summary>
        private static Vector2 NarrationPos;

        /// <summary>
        /// Slot 1 (left) shows even-indexed dialogues and, while an odd one is on screen, the even
        /// one before it; slot 2 (right) shows odd-indexed dialogues.
        /// </summary>
        private static Vector2 character1Pos;
      
        private static Vector2 character2Pos;
     
        private static Vector2 DialogueBox1Pos;
        private static Vector2 DialogueBox2Pos;

        private static Vector2 dialogue1Pos;
        private static Vector2 dialogue2Pos; 

        private static Vector2 Name1Pos;
        private static Vector2 Name2Pos;

        /// <summary>
        /// Paging for the current dialogue: NumSets is the page count, currentset the page shown,
        /// and numLinesinSet how many lines that page holds, which on the last page is the
        /// remainder.
        /// </summary>
        private static int NumSets;
        private static int currentset;
        private static int numLinesinSet;
        /// <summary>
        /// Page and line count of the previous dialogue, captured in Update when moving to an odd
        /// dialogue so that its last page stays visible on the left.
        /// </summary>
        private static int oldSet;
        private static int oldNumLinesinSet;
        /// <summary>
        /// Compared in Update so that only the frame where the left button goes down counts as one
        /// click.
        /// </summary>
        static MouseState currentMouseState;
        static MouseState OldMouseState;

        /// <summary>
        /// Shared drawing objects supplied by SetDrawRequiredParams; Draw and DrawRandomDialogue
        /// throw a NullReferenceException if it has not run yet.
        /// </summary>
        static SpriteBatch SB;
        static SpriteFont SF;
        static Matrix Global2DTransformation;

        //****************Random Dialogue Vars*******************
        static Vector2 randomDialogueNamePos;
        /// <summary>
        /// Current picks for the remark and the speaker name; both start at 1, and the switches in
        /// DrawRandomDialogue handle the values 1 to 20.
        /// </summary>
        static Vector2 randomDialoguePos;
        static int randNumber;
        static int randomNumberName;
        //*******************************************************

        public static void SetDrawRequiredParams(ref SpriteBatch spriteBatch, ref SpriteFont spriteFont, ref Matrix Global2DTrans)
        {
            // SpriteBatch and SpriteFont are reference types, so the handler draws with the
            // caller's objects; Matrix is a struct, so only its value at this moment is kept and
            // later changes must be passed in through setGlobal2DTransformation.
            SB = spriteBatch;
            SF = spriteFont;
            Global2DTransformation = Global2DTrans;
            // The dialogue box texture is loaded here rather than in StaticIntialization, so
            // DrawRandomDialogue works without any quest file being loaded.
            DialogBG = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\Dialogues\dialoguebox.xnb");

            randomDialogueNamePos = new Vector2(590, 290);
            randomDialoguePos = new Vector2(350, 350);
            randNumber = 1;
            randomNumberName = 1;
        }

        /// <summary>
        /// Call this whenever the caller's 2D transform changes, since the field holds a copy and
        /// not a link to it.
        /// </summary>
        public static void setGlobal2DTransformation(ref Matrix globaltrans)
        {
            Global2DTransformation = globaltrans;
        }

        /// <summary>
        /// Loads a dialogue file and resets to its first page. Update also calls this to chain the
        /// parts of quest 15, which replaces all conversation state.
        /// </summary>
        public static void StaticIntialization(string FileName)
        {
            // The unstripped name is kept because Update searches it for "15", ".2" and ".3" to
            // choose the next part.
            fileName = FileName;
            // The path is built with backslashes and then converted to forward slashes before
            // opening, e.g. "3" opens ./Content/HUD/Dialogues/3.txt.
            StreamReader reader = new StreamReader((@".\Content\HUD\Dialogues\" + FileName + ".txt").Replace('\\', '/'));
            // Stripping the folder leaves only the quest name, e.g. "\Quest\15.2" becomes "15.2",
            // which the checks below classify.
            FileName = FileName.Replace(@"\Quest\", "");
            NarrationScroll = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\Dialogues\scroll.xnb");
            NarrationPos = new Vector2(450, 116);

            // The checks run in order: a name containing "_f" gets -1, a name containing ".2" or
            // ".3" gets 15, and any other name must be a plain integer such as "7", or Parse
            // throws a FormatException.
            if (FileName.Contains("_f"))
            {
                questIndex = -1;
            }
            else if (FileName.Contains(".2") || FileName.Contains(".3"))
            {
                questIndex = 15;
            }
            else //if its the main quest
            {
                questIndex = System.Int32.Parse(FileName, CultureInfo.InvariantCulture);
            }

            // The file is read in sequence: background texture name, quest title, character count
            // with one texture name per character, then the dialogue count and, for each dialogue,
            // a discarded line, the character index, the line count and that many text lines. A
            // count line that is not an integer throws.
            BG = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\Dialogues\BG\" + reader.ReadLine() + ".xnb");
            questTitle = reader.ReadLine();
            int arraysize = Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            characters = new Texture2D[arraysize];
            string charname;
            for (int i = 0; i < arraysize; i++)
            {
                charname = reader.ReadLine();
                characters[i] = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\Dialogues\Characters\" + charname + ".xnb");
                // The texture's Tag keeps the file name, which Draw prints as the speaker's name.
                characters[i].Tag = charname;
            }
            
            arraysize = Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            dialogues = new dialogue[arraysize];
            int numLines;
            for (int i = 0; i < arraysize; i++)
            {
                // The first line of each block is read and discarded.
                reader.ReadLine();    
                dialogues[i].characterIndex = System.Int16.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                // -1 marks narration, which gets the tall scroll page of 14 lines; any other index
                // gets the 3-line dialogue box.
                if (dialogues[i].characterIndex != -1)
                {
                    dialogues[i].MaxNumberofLines = 3;
                }
                else 
                {
                    dialogues[i].MaxNumberofLines = 14;
                }
                numLines = System.Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                dialogues[i].Lines = new string[numLines];
                for (int j = 0; j < numLines; j++)
                {
                    dialogues[i].Lines[j] = reader.ReadLine();
                }
                     
            }

            reader.Close();
            reader.Dispose();

            currentDialog = 0;
            // The page count is the line count divided by the page size, rounded up and at least
            // one: 7 lines at 3 per page gives 7/3 = 2 with remainder 1, so 3 pages, while 2 lines
            // gives 0 and becomes 1.
            NumSets = dialogues[currentDialog].Lines.Length / dialogues[currentDialog].MaxNumberofLines;
            if (NumSets > 0)
            {
                if (dialogues[currentDialog].Lines.Length - (NumSets * dialogues[currentDialog].MaxNumberofLines) != 0)
                {
                    NumSets++;
                }
            }
            else
            {
                NumSets = 1;
            }
            currentset = 0;
            // Every page holds a full MaxNumberofLines except the last, which holds the remainder.
            // With a single page the first page is also the last, so the remainder applies now: 2
            // lines at 3 per page gives 2 % 3 = 2, and 6 lines gives 0, which is replaced by the
            // full 3.
            numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
            if (NumSets == 1)
            {
                numLinesinSet = dialogues[currentDialog].Lines.Length % dialogues[currentDialog].MaxNumberofLines;
                if (numLinesinSet == 0)
                    numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
            }
            // There is no previous dialogue yet; these are only read at an odd index, after Update
            // has filled them.
            oldSet = 0;
            oldNumLinesinSet = 0;
           
            // Fixed screen positions for the left (1) and right (2) speaker's portrait, box, text
            // and name, in the coordinate space of Global2DTransformation.
            character1Pos = new Vector2(0,20);
            DialogueBox1Pos = new Vector2(0, 480);
            dialogue1Pos = new Vector2(30,550);
            Name1Pos = new Vector2(270, 495);
            character2Pos = new Vector2(760, 20);
            DialogueBox2Pos = new Vector2(640, 480);
            dialogue2Pos = new Vector2(665, 550);
            Name2Pos = new Vector2(925, 495);
            // Dark brown text colour for narration drawn on the scroll.
            NarrationColor = new Color(54, 30, 3, 255);

            // Both states are taken now, so a button already held when a file loads, including the
            // click that chained here from Update, does not count as a new click.
            currentMouseState = Mouse.GetState();
            OldMouseState = Mouse.GetState();
        }


        /// <summary>
        /// Drops the arrays; StaticIntialization must run again before Update or Draw, which both
        /// index them.
        /// </summary>
        public static void CleanUp()
        {
            dialogues = null;
            characters = null;
        }

        /// <summary>
        /// Handles one frame of input. It returns true while the conversation continues and false
        /// once the last page of the last dialogue is clicked past; for quest 15 that happens only
        /// at the end of its .3 part.
        /// </summary>
        public static bool Update()
        {
            currentMouseState = Mouse.GetState();

            // A click is the frame where the left button is pressed now but was released in the
            // previous frame.
            if (currentMouseState.LeftButton == ButtonState.Pressed && OldMouseState.LeftButton == ButtonState.Released)
            {
                // This branch moves to the next page of the same dialogue, and the last page takes
                // the remainder: 7 lines at 3 per page show 3, then 3, then 7 % 3 = 1.
                if (currentset < NumSets - 1)
                {
                    currentset++;
                    if (currentset == NumSets - 1)
                    {
                        numLinesinSet = dialogues[currentDialog].Lines.Length % dialogues[currentDialog].MaxNumberofLines;
                        if (numLinesinSet == 0)
                            numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
                    }
                    else
                    {
                        numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
                    }
                }
                else if (currentDialog < dialogues.Length - 1)    //if u r done with the dialog, iterate to the next dialog
                {
                    // This branch moves to the next dialogue, whose index parity decides which
                    // side it is drawn on.
                    currentDialog++;
                  
                    // Entering an odd dialogue saves the page just shown from the even one before
                    // it, so Draw can keep that page on the left beside the reply. Entering an
                    // even dialogue leaves the saved values alone, because Draw then shows only
                    // one speaker.
                    if (currentDialog % 2 != 0)
                    {
                        //SHIfT
                        oldSet = currentset;
                        oldNumLinesinSet = numLinesinSet;

                    }
                    //after shifting...resent
                    NumSets = dialogues[currentDialog].Lines.Length / dialogues[currentDialog].MaxNumberofLines;
                    if (NumSets > 0)
                    {
                        if (dialogues[currentDialog].Lines.Length - (NumSets * dialogues[currentDialog].MaxNumberofLines) != 0)
                        {
                            NumSets++;
                        }
                    }
                    else
                    {
                        NumSets = 1;
                    }
                    currentset = 0;
                    numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
                    if (NumSets == 1)
                    {
                        numLinesinSet = dialogues[currentDialog].Lines.Length % dialogues[currentDialog].MaxNumberofLines;
                        if (numLinesinSet == 0)
                            numLinesinSet = dialogues[currentDialog].MaxNumberofLines;
                    }

                }
                else //ie we r at end so still new chat box not there! so just gone to end
                {
                    // Quest 15 is split across files: the base file chains to 15.2, 15.2 chains to
                    // 15.3, and only the end of 15.3 returns false. A chain reloads all state, and
                    // Update then returns true.
                    if (fileName.Contains("15"))
                    {
                        if (fileName.Contains(".2"))
                        {
                            StaticIntialization("\\Quest\\15.3");
                        }
                        else if (fileName.Contains(".3"))
                        {

                            return false;
                        }
                        else
                        {            
                                StaticIntialization("\\Quest\\15.2");     
                        }
                    }
                    else //go to the next actual quest- or reset dialogue so if u click again quest moves
                    {
                        // For every other file, clicking past the last page ends the conversation.
                        return false;
                    }
                }


            }
  
            // Kept for the next frame's click check.
            OldMouseState = currentMouseState;

            return true;
        }

        /// <summary>
        /// The quest title is the second line of the loaded file.
        /// </summary>
        public static string getQuestTitle()
        {
            return questTitle;
        }

        /// <summary>
        /// Set in StaticIntialization: -1 for "_f" files, 15 for the later parts of quest 15,
        /// otherwise the number in the file name.
        /// </summary>
        public static int getQuestIndex()
        {
            return questIndex;
        }

        static string fileName;
        static Color NarrationColor;
        /// <summary>
        /// Draws the background and then the current page. Narration blocks show only the scroll;
        /// character blocks show one speaker on the left for even indexes or both speakers for odd
        /// ones.
        /// </summary>
        public static void Draw()
        {

            // Deferred sorting draws in call order, so the background drawn first ends up beneath
            // everything after it.
            SB.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Global2DTransformation);
           

            SB.Draw(BG, Vector2.Zero, Color.White);

            Vector2 NarrateDialoguePos;
            // Narration lines are drawn 25 pixels apart, starting at the text origin inside the
            // scroll.
            if (dialogues[currentDialog].characterIndex == -1)//for if wat's being depicted is narration
            {
                SB.Draw(NarrationScroll, NarrationPos, Color.White);
                NarrateDialoguePos = new Vector2(480,175);    

                for (int i = currentset * dialogues[currentDialog].MaxNumberofLines; i < numLinesinSet + currentset * dialogues[currentDialog].MaxNumberofLines; i++)
                {
                    SB.DrawString(SF, dialogues[currentDialog].Lines[i], NarrateDialoguePos, NarrationColor);
                    NarrateDialoguePos.Y += 25;

                }

            }
            else
            {
                // An even-indexed speech opens an exchange and is drawn alone in the left slot.
                if (currentDialog % 2 == 0) //so we r drawing ur dialog because iT is opening with u in it
                {
                    if (dialogues[currentDialog].characterIndex != -1)
                    {
                        SB.Draw(characters[dialogues[currentDialog].characterIndex], character1Pos, Color.White);
                        SB.Draw(DialogBG, DialogueBox1Pos, Color.White);
                        SB.DrawString(SF, characters[dialogues[currentDialog].characterIndex].Tag.ToString(), Name1Pos, Color.White);

                        NarrateDialoguePos = dialogue1Pos;
                        for (int i = currentset * dialogues[currentDialog].MaxNumberofLines; i < numLinesinSet + currentset * dialogues[currentDialog].MaxNumberofLines; i++)
                        {
                            SB.DrawString(SF, dialogues[currentDialog].Lines[i], NarrateDialoguePos, Color.White);
                            NarrateDialoguePos.Y += 25;

                        }
                    }
                  
                }
                else
                {

                    // An odd-indexed speech is a reply. The previous dialogue's saved page stays
                    // in the left slot unless that dialogue was narration, and the current one is
                    // drawn on the right.
                    if (dialogues[currentDialog - 1].characterIndex != -1)
                    {
                        SB.Draw(characters[dialogues[currentDialog - 1].characterIndex], character1Pos, Color.White);
                        SB.Draw(DialogBG, DialogueBox1Pos, Color.White);
                        SB.DrawString(SF, characters[dialogues[currentDialog - 1].characterIndex].Tag.ToString(), Name1Pos, Color.White);

                        NarrateDialoguePos = dialogue1Pos;
                        // oldSet and oldNumLinesinSet, captured in Update, select which page of
                        // the earlier dialogue was on screen when it was left.
                        for (int i = oldSet * dialogues[currentDialog].MaxNumberofLines; i < oldNumLinesinSet + oldSet * dialogues[currentDialog].MaxNumberofLines; i++)
                        {
                            SB.DrawString(SF, dialogues[currentDialog - 1].Lines[i] + "\n", NarrateDialoguePos, Color.White);
                            NarrateDialoguePos.Y += 25;
                        }
                    }

                    // The reply is drawn in the right slot from its own current page.
                    if (dialogues[currentDialog].characterIndex != -1)
                    { 
                        SB.Draw(characters[dialogues[currentDialog].characterIndex], character2Pos, Color.White);
                        SB.Draw(DialogBG, DialogueBox2Pos, Color.White);
                        SB.DrawString(SF, characters[dialogues[currentDialog].characterIndex].Tag.ToString(), Name2Pos, Color.White);

                        NarrateDialoguePos = dialogue2Pos;
                        for (int i = currentset * dialogues[currentDialog].MaxNumberofLines; i < numLinesinSet + currentset * dialogues[currentDialog].MaxNumberofLines; i++)
                        {
                            SB.DrawString(SF, dialogues[currentDialog].Lines[i] + "\n", NarrateDialoguePos, Color.White);
                            NarrateDialoguePos.Y += 25;

                        }
                    }
                }
            }
            SB.End();
        }
        /// <summary>
        /// Picks a new remark number and a new name number, each redrawn until it differs from the
        /// current one, so two calls in a row never repeat the same remark or the same name.
        /// </summary>
        public static void generateNewRandDialogue()
        {
            int newNum;
            do
            {
                // Only the values 1 to 20 match a case in DrawRandomDialogue; any other value
                // shows the default text.
                newNum = Grid.GetRandomInt(1, 21);
            }while(newNum == randNumber);
            randNumber = newNum;
            do
            {
                newNum = Grid.GetRandomInt(1, 21);
            } while (newNum == randomNumberName);
            randomNumberName = newNum;
        }

        /// <summary>
        /// Draws the dialogue box at a fixed spot with the picked name and remark;
        /// SetDrawRequiredParams must have run first, since the texture and text positions are set
        /// there.
        /// </summary>
        public static void DrawRandomDialogue()
        {
            SB.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Global2DTransformation);
           

            // The name and remark positions set in SetDrawRequiredParams place the text inside
            // this box.
            SB.Draw(DialogBG, new Vector2(320, 280), Color.White);

            //*********************DRAW RANDOM NAMES****************************
            switch (randomNumberName)
            {
                // randomNumberName picks the name; any value outside 1 to 20 shows a placeholder.
                case 1:
                    {
                        SB.DrawString(SF, "Davy", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 2:
                    {
                        SB.DrawString(SF, "Ottilie", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 3:
                    {
                        SB.DrawString(SF, "Dagny", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 4:
                    {
                        SB.DrawString(SF, "Ruzha", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 5:
                    {
                        SB.DrawString(SF, "Yaqub", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 6:
                    {
                        SB.DrawString(SF, "Clytia", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 7:
                    {
                        SB.DrawString(SF, "Franny", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 8:
                    {
                        SB.DrawString(SF, "Sabia", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 9:
                    {
                        SB.DrawString(SF, "Venijamin", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 10:
                    {
                        SB.DrawString(SF, "Irina", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 11:
                    {
                        SB.DrawString(SF, "Maurício", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 12:
                    {
                        SB.DrawString(SF, "Reko", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 13:
                    {
                        SB.DrawString(SF, "Anika", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 14:
                    {
                        SB.DrawString(SF, "Seve", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 15:
                    {
                        SB.DrawString(SF, "Kajetán", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 16:
                    {
                        SB.DrawString(SF, "Aina", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 17:
                    {
                        SB.DrawString(SF, "Jorun", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 18:
                    {
                        SB.DrawString(SF, "Waldo", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 19:
                    {
                        SB.DrawString(SF, "Nikodem", randomDialogueNamePos, Color.White);
                        break;
                    }
                case 20:
                    {
                        SB.DrawString(SF, "Taryn", randomDialogueNamePos, Color.White);
                        break;
                    }
                default:
                    {
                        SB.DrawString(SF, "NO NAME", randomDialogueNamePos, Color.White);
                        break;
                    }
            }
            //*********************DRAW RANDOM NAMES****************************
            //*********************DRAW RANDOM DIALOGUE NEW**********************
            switch (randNumber)
            {
                // randNumber picks the remark; longer remarks break onto new lines with \n inside
                // the string, drawn downward from randomDialoguePos.
                case 1:
                    {
                        SB.DrawString(SF, "Have you seen the fairy pirates? They look like birds. \nI saw one near Engeos.", randomDialoguePos, Color.White);
                        break;
                    }
                case 2:
                    {
                        SB.DrawString(SF, "The place near Bolitia and Tyrasus is infested with underwater \npirates. Those look like fishes and attack suddenly. \nEwwww...gives me goose bumps.", randomDialoguePos, Color.White);
                        break;
                    }
                case 3:
                    {
                        SB.DrawString(SF, "It is said all those crew who have been killed by other pirates \nhaunt in ghost ships around Utius, Danagini and Judicus. \nI have also heard that they not only kill but add your souls in their \nghost crew. I am never going to that place ever.", randomDialoguePos, Color.White);
                        break;
                    }
                case 4:
                    {
                        SB.DrawString(SF, "Have you checked the prices of trade items in a different port, \nafter you bought them? Sometimes they through the roof, a time \nwhen you can make huge profits.", randomDialoguePos, Color.White);
                        break;
                    }
                case 5:
                    {
                        SB.DrawString(SF, "I am the best navigator in the world. I know how to escape from \nthe pirates, I use Star Blaze often when I am passing by a \npirate ship and they can't keep up with me.", randomDialoguePos, Color.White);
                        break;
                    }
                case 6:
                    {
                        SB.DrawString(SF, "Let me give you an important advice, mate- the more reputation \nyou earn, the more are the chances of getting better items battles.", randomDialoguePos, Color.White);
                        break;
                    }
                case 7:
                    {
                        SB.DrawString(SF, "Ship upgrades are always good. They boost your ship in so many \nways that it becomes ready to face any enemy.", randomDialoguePos, Color.White);
                        break;
                    }
                case 8:
                    {
                        SB.DrawString(SF, "Why are you standing here? Did I want to see you? No? \nThen get lost!", randomDialoguePos, Color.White);
                        break;
                    }
                case 9:
                    {
                        SB.DrawString(SF, "Damn! The prices of goods are so high. Where is the black market? ", randomDialoguePos, Color.White);
                        break;
                    }
                case 10:
                    {
                        SB.DrawString(SF, "I am up for another round of ale. Are you paying for it mister?", randomDialoguePos, Color.White);
                        break;
                    }
                case 11:
                    {
                        SB.DrawString(SF, "Did you see my cat? I just left her here before I went marketing. \nOh my...now where do I find her?", randomDialoguePos, Color.White);
                        break;
                    }
                case 12:
                    {
                        SB.DrawString(SF, "Ooooooo I like that belly dancer, the best in the world. I wonder if \nshe will let me buy her a drink someday....", randomDialoguePos, Color.White);
                        break;
                    }
                case 13:
                    {
                        SB.DrawString(SF, "Pigs for sale! Pigs for sale! Hey mister do you want any? \nThey'd make for nice dinner.", randomDialoguePos, Color.White);
                        break;
                    }
                case 14:
                    {
                        SB.DrawString(SF, "There is a wonderful party organized by the knights for tonight. \nThere's no way I am going to miss it.", randomDialoguePos, Color.White);
                        break;
                    }
                case 15:
                    {
                        SB.DrawString(SF, "If you want to get more quests, visit the tavern and merchant guild \noften. That is where the money is.", randomDialoguePos, Color.White);
                        break;
                    }
                case 16:
                    {
                        SB.DrawString(SF, "Weather forecast: Today it is going to be cloudy, windy and stormy. \nNow cough up 5 gold for this information.", randomDialoguePos, Color.White);
                        break;
                    }
                case 17:
                    {
                        SB.DrawString(SF, "The world is going to end tomorrow. Enjoy the present! \nEnjoy the present! Pour in some more ale.", randomDialoguePos, Color.White);
                        break;
                    }
                case 18:
                    {
                        SB.DrawString(SF, "Meat pie or cocoa pie? I can't decide...", randomDialoguePos, Color.White);
                        break;
                    }
                case 19:
                    {
                        SB.DrawString(SF, "I have a treasure map with me. \nAre you willing to come with me for the adventure?", randomDialoguePos, Color.White);
                        break;
                    }
                case 20:
                    {
                        SB.DrawString(SF, "You have started to get a belly since the last time I saw you. \nWant to try my zymapotamisa potion for shredding off extra fat?", randomDialoguePos, Color.White);
                        break;
                    }
                default:
                    {
                        SB.DrawString(SF, "This should not happen", randomDialoguePos, Color.White);
                        break;
                    }
            }
            //*********************DRAW RANDOM DIALOGUE**********************
            SB.End();
        }
    }
}
