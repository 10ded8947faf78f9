/*
 * Drives the game's save-slot writing and reading, the load and save screens' slot lists, the
 * world map's zone choice and the trophy pop-up timer through their static and private members,
 * with no window or graphics device. Private Game1 methods are reached by reflection on an
 * instance made with GetUninitializedObject, so only the fields a test sets by hand hold anything.
 * File work runs inside WithScratchSaves, which swaps HOME for a new temp folder, hands the test
 * the Saves folder beneath it and deletes the whole folder afterwards. The static game state is
 * shared between tests, so a test sets up the parts it reads before asserting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using A_Dalrilin_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    // Save slots, slot lists, world map and trophies through the game's own code, without a window:
    // Game1's save and list methods run on an object whose constructor never ran, with HOME pointed
    // at a scratch folder so the documents folder they use is a fresh one.
    public class FrontendTests
    {
        /// <summary>
        /// One content loader shared by SetUpWorld and the Merchant_Handler calls of this class.
        /// </summary>
        static readonly BlankContent content = new BlankContent();

        // slot file lines 2.. as main.cs Save() writes them: level, tutorial, then the blocks of
        // PlayerShip (120 of 150 HP), Alchemy, Armoury, Inventory, Merchant_Handler, Quests, EnemyManager, Trophies
        static readonly string[] SlotBody = new[] { "Terrain_1", "21" }
            .Concat(new[] { "2030", "120", "2", "1", "12345", "678", "50", "True", "True", "True", "True", "False", "False", "True", "False", "False", "False", "False", "False" })
            .Concat(new[] { "20", "5", "100", "3", "200" }).Concat(Enumerable.Repeat("0", 28)).Concat(new[] { "1", "2", "-1", "-1" })
            .Concat(new[] { "50", "40", "18", "10", "150" }).Concat(Enumerable.Repeat("0", 28)).Concat(new[] { "1", "2", "0", "0", "2" })
            .Concat(new[] { "200", "7", "30", "3", "55" }).Concat(Enumerable.Repeat("0", 28))
            .Concat(new[] { "NONE", "-1", "-1", "-1", "2528", "100", "-1" })
            .Concat(new[] { "-1", "False", "False", "False", "False", "False", "False", "False", "1", "The Navigator's Heir", "1", "0", "0" })
            .Concat(new[] { "0", "0", "0" })
            .Concat(new[] { "True", "False", "True", "False", "False", "False", "False", "False", "False", "False", "5" })
            .ToArray();

        /// <summary>
        /// Finds the non-public instance method whose parameter types equal the runtime types of
        /// args exactly, so an argument must be boxed as the declared type; with no args the
        /// parameterless overload is found. A null argument throws in GetType, and a name with no
        /// match gives a null lookup and a NullReferenceException on Invoke.
        /// </summary>
        static object Call(object game, string method, params object[] args)
        {
            return typeof(Game1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(game, args);
        }

        /// <summary>
        /// Reaches public or private, static or instance fields; pass null as target for a static
        /// one.
        /// </summary>
        static void Set(Type type, object target, string field, object value)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>
        /// Unlike Set, the flags leave out Public, so only non-public fields are found here.
        /// </summary>
        static T Get<T>(Type type, object target, string field)
        {
            return (T)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(target);
        }

        // runs `test` with the documents folder in a scratch HOME; gives it the Saves folder
        static void WithScratchSaves(Action<string> test)
        {
            // Kept to restore HOME in finally; if HOME was unset this is null, and setting null
            // removes the variable again.
            string oldHome = Environment.GetEnvironmentVariable("HOME");
            string home = Path.Combine(Path.GetTempPath(), "valmelor-frontend-" + Guid.NewGuid().ToString("N"));
            try
            {
                Environment.SetEnvironmentVariable("HOME", home);
                // The lookup has to come after HOME is changed so that it lands in the scratch
                // folder; the Create option makes the folder if it does not exist yet.
                string saves = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create) + "/VALMELOR/Content/Saves";
                Directory.CreateDirectory(saves);
                test(saves);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
                // Runs after HOME is restored; the recursive delete removes the slot files a test
                // wrote along with the folder tree.
                Directory.Delete(home, true);
            }
        }

        /// <summary>
        /// Loads assets, the Terrain_1 grid and robot definitions with a null device, then gives
        /// PlayerShip's MinimapButton a Texture2D object that no device created, since none exists
        /// here.
        /// </summary>
        static void SetUpWorld()
        {
            Asset_Handler.StaticInit(null, content, false);
            Grid.StaticInit(content, "Terrain_1.txt");
            Robot_Handler.staticInit(content);
            Set(typeof(PlayerShip), null, "MinimapButton", RuntimeHelpers.GetUninitializedObject(typeof(Texture2D)));
        }

        [Fact]
        public void SavedSlotReadsBackBlockByBlockAsTheLoadReadsIt()
        {
            SetUpWorld();
            // The body from its third line on, one value per line with a final newline; the level
            // name and tutorial index are instead set as Game1 fields before Save.
            StreamReader sr = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(string.Join("\n", SlotBody.Skip(2)) + "\n")));
            Matrix transform = Matrix.Identity;
            // The reads must follow SlotBody's order, each taking its block from the same reader:
            // LevelInit reads up to the merchant block, then merchants, quests, enemies and
            // trophies.
            PlayerShip.LevelInit(1, ref sr);
            // The overload with a bool sets zone 0's merchants up first; the one with the reader
            // then loads the saved merchant block over them.
            Merchant_Handler.Initialize(content, 0, true);
            Merchant_Handler.Initialize(content, 0, ref sr);
            Quests.Initialize(ref transform, ref sr);
            EnemyManager.Load(ref sr, 2030);
            TrophiesScreen.Initialize(ref sr);
            // A null here means the readers together took every line: one taking a line too few or
            // too many would shift every block after it.
            Assert.Null(sr.ReadLine());
            Robot player = Get<Robot>(typeof(PlayerShip), null, "player");
            Assert.Equal(new[] { 120f, 150f }, new[] { player.getCurrentHealth(), player.getHealth() });
            Assert.Equal(12345, PlayerShip.GoldCoins);

            WithScratchSaves(saves =>
            {
                Game1 game = (Game1)RuntimeHelpers.GetUninitializedObject(typeof(Game1));
                Set(typeof(Game1), game, "LevelName", "Terrain_1");
                Set(typeof(Game1), game, "tutorialIndex", 21);
                // No slot picked: Save must write no file at all.
                Menu_Manager.setIntVar2(-1);
                Call(game, "Save");
                Assert.Empty(Directory.GetFiles(saves));
                Menu_Manager.setIntVar2(3);
                Call(game, "Save");
                // Save puts the picked slot back to -1 once it has written Slot3.txt.
                Assert.Equal(-1, Menu_Manager.getIntVar2());
                Assert.Equal(SlotBody, File.ReadAllLines(saves + "/Slot3.txt").Skip(1));
            });
            // an escort tracked and not yet done: the load sends the player to where it starts, as tracking it does
            sr = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("6\n" + string.Concat(Enumerable.Repeat("False\n", 7)) + "0\n0\n0\n")));
            Quests.Initialize(ref transform, ref sr);
            Assert.Equal(new[] { 2145, 1 }, new[] { Quests.playerSpawnID, Quests.playerSpawnLevelID });
        }

        [Fact]
        public void SlotListsShowTheSavedSlotsDates()
        {
            WithScratchSaves(saves =>
            {
                // Only the files' existence and write times feed the slot lists, so their content
                // is a placeholder.
                File.WriteAllText(saves + "/Slot2.txt", "x");
                File.WriteAllText(saves + "/Slot6.txt", "x");
                // DateTime.ToString in the current culture, the text the slot boxes are expected
                // to show.
                string date = File.GetLastWriteTime(saves + "/Slot2.txt").ToString();
                string date6 = File.GetLastWriteTime(saves + "/Slot6.txt").ToString();
                Game1 game = (Game1)RuntimeHelpers.GetUninitializedObject(typeof(Game1));
                Menu_Manager load = new Menu_Manager("load game");
                Set(typeof(Game1), game, "menu", load);
                Call(game, "initializeLoadScreen");
                // Slots 1 to 7 in order: on the load screen a slot with no file shows an empty
                // string.
                Assert.Equal(new[] { "", date, "", "", "", date6, "" }, Enumerable.Range(1, 7).Select(i => load.getTextBoxTextID("text_Slot" + i)));
                Assert.Equal(-1, Menu_Manager.getIntVar2());
                // Slot rows sit 55 units apart (slot 1 at y 180, slot 2 at 235, slot 3 at 290);
                // pressing an empty slot returns "NULL" and picks nothing.
                Assert.Equal("NULL", load.handleInput(new Vector2(445, 290), true)); // slot 3: empty
                Assert.Equal("CloseMenu", load.handleInput(new Vector2(445, 235), true));
                Assert.Equal(2, Menu_Manager.getIntVar2());

                Menu_Manager save = new Menu_Manager("save game");
                Set(typeof(Game1), game, "menu", save);
                Call(game, "InitializeSaveScrn");
                // The save screen labels a slot with no file "EMPTY" rather than leaving it blank.
                Assert.Equal("EMPTY", save.getTextBoxTextID("text_Slot3"));
                Assert.Equal(date, save.getTextBoxTextID("text_Slot2"));
                SaveScreen.initialize();
                // SaveScreen keeps its own menu in the private static "screen", filled by
                // initialize from the same folder.
                Menu_Manager hud = Get<Menu_Manager>(typeof(SaveScreen), null, "screen");
                Assert.Equal(new[] { "EMPTY", date }, new[] { hud.getTextBoxTextID("text_Slot1"), hud.getTextBoxTextID("text_Slot2") });
            });
        }

        [Fact]
        public void WorldMapPicksUnlockedZonesOnly()
        {
            SetUpWorld();
            PlayerShip.Zone2Unlocked = true;
            PlayerShip.Zone3Unlocked = false;
            PlayerShip.Zone4Unlocked = false;
            World_Map.StaticInitialization();
            Menu_Manager map = Get<Menu_Manager>(typeof(World_Map), null, "WorldMapScreen");
            GameStates state = GameStates.GAMEPLAY;
            // Update is called after each press: a locked zone leaves the level ID at -1 with
            // Update returning true, an unlocked one sets its ID with Update returning false.
            map.handleInput(new Vector2(780, 437), true); // zone 3 is locked
            Assert.True(World_Map.Update(ref state));
            Assert.Equal(-1, World_Map.getLevelID());
            map.handleInput(new Vector2(780, 140), true); // zone 2
            Assert.False(World_Map.Update(ref state));
            Assert.Equal(2, World_Map.getLevelID());
        }

        [Fact]
        public void TrophyPopUpShowsOnceForTwoSeconds()
        {
            // Resets the trophies so that trophy 10 counts as newly unlocked on the next line.
            TrophiesScreen.Initialize();
            TrophiesScreen.unlockTrophy(10);
            Assert.True(TrophiesScreen.Update(0.02f));
            Assert.Equal(10u, TrophiesScreen.getHUDIndex());
            // After 0.02 + 0.98 = 1.0 s in all the timer reads 0.5; one more second brings it back
            // to 0.
            Assert.False(TrophiesScreen.Update(0.98f));
            Assert.Equal(0.5f, TrophiesScreen.getHUDTimer(), 3);
            TrophiesScreen.Update(1f);
            Assert.Equal(0f, TrophiesScreen.getHUDTimer());
            TrophiesScreen.unlockTrophy(10); // already unlocked: no second pop-up
            Assert.False(TrophiesScreen.Update(0.02f));
        }
    }
}
