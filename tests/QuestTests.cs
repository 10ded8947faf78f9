/*
 * Runs quest logic against the real level grids, Port Tiles files and quest dialogue files,
 * stepping quest and merchant updates frame by frame at 0.02 s. SetUpLevel loads a level the way
 * the game does and places a new player ship on a dock's look-at tile; TrackQuest builds on it
 * with a new quest log holding one quest and runs the private QuestInitialize that ticking the
 * quest runs. UpdateQuests advances one quest frame and SailEscort many escort frames, and tests
 * change the player's tile between calls to dock elsewhere. All this state lives in statics, which
 * is why the tests share one class.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using A_Dalrilin_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    // Game statics (Grid, Ports, PlayerShip, Quests) are shared: keep these in one class.
    public class QuestTests
    {
        /// <summary>
        /// Shared by every level and merchant setup in this class.
        /// </summary>
        static readonly BlankContent content = new BlankContent();

        // level `port` + 1 with its grid and Port Tiles as main.cs loads them, the player docked at dock `dock`
        static void SetUpLevel(short port, int dock)
        {
            Asset_Handler.StaticInit(null, content, false);
            Grid.StaticInit(content, "Terrain_" + (port + 1) + ".txt");
            Robot_Handler.staticInit(content);
            Ports.Initialize("./Content/Levels\\Terrain_" + (port + 1) + "\\Port Tiles.txt", port);
            int tile = DockedTile(dock);
            // A new ship each call, which replaces PlayerShip's private player and drops any
            // earlier one.
            Robot player = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), tile, null, EnemyLookATType.PLAYER_SHIP, 0, tile);
            typeof(PlayerShip).GetField("player", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, player);
        }

        // the tile a ship docks on at dock 1..3 of the level: its look-at tile, as Ports gives it for the dock close by
        static int DockedTile(int dock)
        {
            // Leaves Ports' closeDockIndex set to this dock after the call.
            Ports.closeDockIndex = (short)dock;
            return Ports.getCloseLookPoint();
        }

        // a new game's quest log with `index` accepted and ticked as its checkbox does, the player docked at `dock`
        static void TrackQuest(short port, int dock, string title, int index)
        {
            SetUpLevel(port, dock);
            Matrix transform = Matrix.Identity;
            Quests.Initialize(ref transform);
            Quests.AddQuest(title, index);
            // Set before QuestInitialize runs, since that call follows the tracked quest.
            Quests.currentQuest = index;
            typeof(Quests).GetMethod("QuestInitialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        // one gameplay frame of the quests with the ship in `status`; the game state it leaves
        static GameStates UpdateQuests(SHIPSTATUS status)
        {
            GameStates state = GameStates.GAMEPLAY;
            // The level passed is the current port ID plus one, the numbering SetUpLevel loads by.
            uint level = (uint)Ports.getCurrentPortID() + 1;
            Quests.questUpdate(status, ref state, ref level, 0.02f);
            return state;
        }

        // game frames of the escort; stops at the end of the escort if told to
        static void SailEscort(int frames, bool untilDone)
        {
            // Stops after `frames` frames, or, when untilDone, once the escort has left
            // UNDERTAKEN; each frame steps every robot, then the merchants, by 0.02 s.
            for (int i = 0; i < frames && (!untilDone || Merchant_Handler.getQuestState() == QUEST_STATUS.UNDERTAKEN); i++)
            {
                Robot.staticUpdate(0.02f, Matrix.Identity);
                Merchant_Handler.Update(true, false, 0.02f);
            }
        }

        static object Private(string field)
        {
            // Reads a non-public static field of Dialogue_Handler.
            return typeof(Dialogue_Handler).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void EveryQuestDialogueReadsWholeAsTitlePortraitsAndOnePageBlocks()
        {
            Asset_Handler.StaticInit(null, content, false);
            // The files 1 to 29, 15.2 and 15.3, and 21_f to 29_f: 29 + 2 + 9 = 40.
            string[] names = Enumerable.Range(1, 29).Select(i => i.ToString())
                .Concat(new[] { "15.2", "15.3" }).Concat(Enumerable.Range(21, 9).Select(i => i + "_f")).ToArray();
            Assert.Equal(40, names.Length);
            foreach (string name in names)
            {
                Dialogue_Handler.StaticIntialization("\\Quest\\" + name);
                string[] file = File.ReadAllLines("Content/HUD/Dialogues/Quest/" + name + ".txt");
                // "_f" files carry quest index -1 and the 15.x files quest 15; the others their
                // own number.
                int index = name.Contains("_f") ? -1 : name.StartsWith("15.") ? 15 : int.Parse(name);
                Assert.Equal(index, Dialogue_Handler.getQuestIndex());
                Assert.Equal(file[1], Dialogue_Handler.getQuestTitle());
                Assert.False(string.IsNullOrWhiteSpace(file[1]), name);
                Texture2D[] portraits = (Texture2D[])Private("characters");
                Assert.All(portraits, p => Assert.Contains((string)p.Tag, new[] { "Bogdan", "Hero" }));
                // Four header lines plus one per portrait, then three lines and the text of each
                // block: two portraits and one two-line block make 4 + 2 + 3 + 2 = 11, and only an
                // exact match with the file length passes.
                int linesRead = 4 + portraits.Length;
                foreach (dialogue block in (dialogue[])Private("dialogues"))
                {
                    Assert.InRange(block.characterIndex, -1, portraits.Length - 1);
                    Assert.InRange(block.Lines.Length, 1, block.MaxNumberofLines);
                    linesRead += 3 + block.Lines.Length;
                }
                Assert.True(file.Length == linesRead, name + ": lines left unread or missing");
            }
        }

        [Fact]
        public void QuestEscortCompletesOnArrivalAndTheNextEscortStartsAfresh()
        {
            SetUpLevel(0, 1);
            Merchant_Handler.Initialize(content, 0, true);
            Quests.currentQuest = 4;
            // Starts an escort that the asserts below show ending beside dock 2.
            Merchant_Handler.AssignToQuest(1, 0, 2);
            Assert.Equal(QUEST_STATUS.UNDERTAKEN, Merchant_Handler.getQuestState());
            Merchant_Handler.setHealth(-50f);
            int gold = PlayerShip.GoldCoins;
            // at the dock it waits for the player (quest 24 tells its legs apart by the player's nearest dock)
            SailEscort(20000, false);
            Assert.True(Ports.isPortClose(Merchant_Handler.getQuestMerchantTile(), 2));
            Assert.Equal(QUEST_STATUS.UNDERTAKEN, Merchant_Handler.getQuestState());
            // The player docks at dock 2; running until done then completes the escort and pays 50
            // gold.
            PlayerShip.SetTile(DockedTile(2));
            SailEscort(100000, true);
            Assert.Equal(QUEST_STATUS.COMPLETED, Merchant_Handler.getQuestState());
            Assert.Equal(gold + 50, PlayerShip.GoldCoins);
            // quest 24 assigns again on the frames it sees COMPLETED
            Merchant_Handler.AssignToQuest(1, 0, 2);
            Assert.Equal(QUEST_STATUS.COMPLETED, Merchant_Handler.getQuestState());
            // Quest state is reported through the tracked quest: with quest 6 tracked the
            // COMPLETED escort reads as NONE and a new one can start.
            Quests.currentQuest = 6;
            Assert.Equal(QUEST_STATUS.NONE, Merchant_Handler.getQuestState());
            Merchant_Handler.AssignToQuest(1, 0, 1);
            Assert.Equal(QUEST_STATUS.UNDERTAKEN, Merchant_Handler.getQuestState());
            // a side quest's dialogue leaves no quest tracked: the arrival then frees the merchant for offers
            Quests.currentQuest = -1;
            PlayerShip.SetTile(DockedTile(1));
            SailEscort(100000, true);
            Assert.Equal(QUEST_STATUS.NONE, Merchant_Handler.getQuestState());
        }

        [Fact]
        public void Quest24UntickedOnItsSecondLegStartsItsEscortAgainWhenTicked()
        {
            // Zone 0, player at dock 1, quest 24 in a new log and ticked.
            TrackQuest(0, 1, "Azhar's Voyage", 24);
            Merchant_Handler.Initialize(content, 0, true);
            PlayerShip.SetTile(236); // the quest's start
            // the first leg done and the second under way, as case 24 leaves them
            typeof(Quests).GetField("doneEscortShip_Q241", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            Merchant_Handler.AssignToQuest(2, 1, 1);
            // its checkbox unticked, then ticked again
            Quests.questCleanUp();
            Quests.currentQuest = -1;
            Quests.questCleanUp();
            Quests.currentQuest = 24;
            typeof(Quests).GetMethod("QuestInitialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // One idle frame after ticking again is enough to restart the escort.
            UpdateQuests(SHIPSTATUS.IDLE);
            Assert.Equal(QUEST_STATUS.UNDERTAKEN, Merchant_Handler.getQuestState());
        }

        [Fact]
        public void MerchantSaveBlockReadsBackExactly()
        {
            SetUpLevel(1, 2);
            Merchant_Handler.Initialize(content, 1, true);
            // Seven lines; the first is the quest state and the fifth, 57, is read back as the
            // merchant's tile.
            string block = "UNDERTAKEN\n2\n1\n2\n57\n64\n-1\n";
            // A trailing line proves the reader takes exactly the seven lines of the block and
            // stops.
            StreamReader sr = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(block + "next block\n")));
            Merchant_Handler.Initialize(content, 1, ref sr);
            Assert.Equal("next block", sr.ReadLine());
            Assert.Equal(QUEST_STATUS.UNDERTAKEN, Merchant_Handler.getQuestState());
            Assert.Equal(57, Merchant_Handler.getQuestMerchantTile());
            MemoryStream saved = new MemoryStream();
            StreamWriter sw = new StreamWriter(saved);
            Merchant_Handler.Save(ref sw);
            sw.Flush();
            // StreamWriter ends lines with the platform newline, so CRLF is turned into LF before
            // comparing.
            Assert.Equal(block, Encoding.UTF8.GetString(saved.ToArray()).Replace("\r\n", "\n"));
        }

        [Fact]
        public void Quest27CompletesWithMoreThanTenBarrels()
        {
            // Zone 2, player at dock 2; eleven barrels, one more than ten, then a single docked
            // frame finishes the quest and opens its dialogue.
            TrackQuest(2, 2, "Lost Pages", 27);
            for (int i = 0; i < 11; i++)
            {
                Quests.incrementBarrelsCollected();
            }
            GameStates state = UpdateQuests(SHIPSTATUS.DOCKED);
            Assert.Equal(-1, Quests.currentQuest);
            Assert.Equal(GameStates.DIALOGUE, state);
        }

        [Fact]
        public void Quest25NeedsMyrrhBesideBeadPapyrusAndIvoryAndTakesOneOfEach()
        {
            TrackQuest(2, 2, "Jalapeno's Goods", 25); // Bolitia
            // Empties the inventory so the counts come only from the purchases below.
            Inventory.Initialize();
            TRADE_ITEM[] goods = { TRADE_ITEM.beads, TRADE_ITEM.papyrus, TRADE_ITEM.ivory, TRADE_ITEM.myrrh };
            for (int i = 0; i < 3; i++)
            {
                Inventory.BuyItem(goods[i], 2, 0);
            }
            // Beads, papyrus and ivory alone leave quest 25 tracked; with myrrh added it completes
            // and each of the four counts falls to 1.
            UpdateQuests(SHIPSTATUS.DOCKED);
            Assert.Equal(25, Quests.currentQuest);
            Inventory.BuyItem(TRADE_ITEM.myrrh, 2, 0);
            Assert.Equal(GameStates.DIALOGUE, UpdateQuests(SHIPSTATUS.DOCKED));
            Assert.Equal(-1, Quests.currentQuest);
            foreach (TRADE_ITEM item in goods)
            {
                Assert.Equal(1, Inventory.getCount(item));
            }
        }

        [Fact]
        public void Quest29CountsKillsOnBothSidesOfAZoneChange()
        {
            TrackQuest(2, 1, "Blue Rubies", 29); // Tyrasus
            // Two kills before the zone change and three after: the count must survive
            // EnemyManager being reset and reloaded.
            for (int kill = 0; kill < 5; kill++)
            {
                if (kill == 2)
                {
                    // main.cs changeLevel: the zone's enemies to its zone file, then a zone file read in
                    MemoryStream zone = new MemoryStream();
                    StreamWriter sw = new StreamWriter(zone);
                    // The enemies go to a memory stream, StaticInit clears the manager, and Load
                    // reads them back in at tile 2030.
                    EnemyManager.Save(ref sw);
                    sw.Flush();
                    EnemyManager.StaticInit(false, false);
                    StreamReader sr = new StreamReader(new MemoryStream(zone.ToArray()));
                    EnemyManager.Load(ref sr, 2030);
                }
                // One pirate ship added at tile 2030 and one random enemy killed per round, then a
                // sailing frame counts the kill.
                EnemyManager.AddRobot(Robot_Handler.LoadLevelRobot("slam_01pirateship"), 2030, EnemyLookATType.PLAYER_OBJECT, 0);
                EnemyManager.KillRandomEnemies(1);
                UpdateQuests(SHIPSTATUS.MOVING);
            }
            Assert.Equal(GameStates.DIALOGUE, UpdateQuests(SHIPSTATUS.DOCKED));
            Assert.Equal(-1, Quests.currentQuest);
        }

        [Fact]
        public void TrackedDockingQuestCompletesAtItsDockAndNotAnother()
        {
            TrackQuest(0, 1, "The Navigator's Heir", 1);
            // Docking at dock 1, where the player starts, leaves quest 1 tracked.
            UpdateQuests(SHIPSTATUS.DOCKED);
            Assert.Equal(1, Quests.currentQuest);
            PlayerShip.SetTile(DockedTile(2));
            UpdateQuests(SHIPSTATUS.MOVING);
            Assert.Equal(1, Quests.currentQuest);
            // Docking at dock 2 finishes quest 1 and loads quest 2's dialogue.
            GameStates state = UpdateQuests(SHIPSTATUS.DOCKED);
            Assert.Equal(-1, Quests.currentQuest);
            Assert.Equal(GameStates.DIALOGUE, state);
            Assert.Equal(2, Dialogue_Handler.getQuestIndex());
        }

        [Fact]
        public void SideQuestIsOfferedByItsOwnButtonAtItsDockOnly()
        {
            // quest 9 (dock 2 of zone 1) makes side quest 24 available at the tavern of dock 1, zone 0
            TrackQuest(1, 2, "Mikhael's Contract", 9);
            UpdateQuests(SHIPSTATUS.DOCKED);
            // Finishing quest 9 loads quest 10's dialogue.
            Assert.Equal(10, Dialogue_Handler.getQuestIndex());
            GameStates state = GameStates.GAMEPLAY;
            // Zone 1, dock 1: quest 24 is not offered here, by either check.
            SetUpLevel(1, 1);
            Assert.False(Quests.checkSideQuestAvailability());
            Assert.False(Quests.checkSideQuestAvailability(false, ref state));
            SetUpLevel(0, 1);
            // Here the check with true returns false and leaves the state alone, while the check
            // with false opens quest 24's dialogue.
            Assert.False(Quests.checkSideQuestAvailability(true, ref state));
            Assert.Equal(GameStates.GAMEPLAY, state);
            Assert.True(Quests.checkSideQuestAvailability());
            Assert.True(Quests.checkSideQuestAvailability(false, ref state));
            Assert.Equal(GameStates.DIALOGUE, state);
            Assert.Equal(24, Dialogue_Handler.getQuestIndex());
            // Once quest 24 is in the log it is no longer offered.
            Quests.AddQuest(Dialogue_Handler.getQuestTitle(), 24);
            Assert.False(Quests.checkSideQuestAvailability());
        }
    }
}
