/*
 * Runs the game as a state machine over PhantasmLib.GameStates: Update switches on gameState to
 * drive the splash fades, the title, pause and game-over menus, dialogue, level loading and
 * gameplay, and Draw renders the screen for the same state. Initialize builds a save-folder tree
 * under the user's documents folder and seeds zone files, and LoadContent loads the splash,
 * loading-screen and menu assets. The heavier gameplay statics are loaded once, on the first
 * LEVEL_LOAD frame. Every loader ends in LOAD_COMPLETE, which waits for Space before gameplay
 * starts. Save writes a slot file whose header lines LevelLoad(slotID) reads back in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region "Variables"

        private const bool Demo = false;
        /// <summary>
        /// Drawn in green at the top-left of the splash screen.
        /// </summary>
        private const string Version = "Ver : 4.1.1002";

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont SF;
        /// <summary>
        /// Both Update and Draw switch on this value. Nothing assigns it before the first Update,
        /// so it starts at the enum's default value.
        /// </summary>
        PhantasmLib.GameStates gameState;
        PhantasmLib.Camera cam;
        /// <summary>
        /// Rebuilt from the camera in each GamePlayUpdate and shared by every draw call, the cursor
        /// ray and the robot and level-model updates.
        /// </summary>
        Matrix View;
        /// <summary>
        /// A 60 degree perspective with near 0.5 and far 3000. It is rebuilt whenever the back
        /// buffer changes, because it uses the viewport's aspect ratio, and many statics receive it
        /// by ref.
        /// </summary>
        Matrix Projection;
        /// <summary>
        /// Set by a PrintScreen press in GamePlayUpdate and cleared in the GAMEPLAY branch of Draw
        /// once the finished frame has been captured.
        /// </summary>
        bool drawScreenShot;
        BloomComponent bloom;
        /// <summary>
        /// Current and previous input snapshots. Every "pressed this frame" test checks for down
        /// now and up in the old state.
        /// </summary>
        KeyboardState currentKeyState;
        KeyboardState oldKeyState;
        MouseState currentMouseState;
        MouseState oldMouseState;
        PhantasmLib.Levels_Manager levels;
        string LevelName = "Terrain_1";
        /// <summary>
        /// Scale-and-offset matrices from LoadGraphicsSetings that map design-resolution 2D
        /// coordinates onto the real back buffer. Each one uses a different offset for the
        /// letterbox border.
        /// </summary>
        Matrix globalTransformation2D;
        Matrix globalTransformation2D_hud;
        Matrix globalTransformation2D_hud1;
        Texture2D splashScreen;
        /// <summary>
        /// Splash phase: 0 is fade in first image, 1 fade out, 2 fade in second image, and 3 or
        /// more fade out before the title menu.
        /// </summary>
        int splashCounter;
        /// <summary>
        /// Fades by 1 per Update, so a full fade from 0 to 255 takes 255 frames.
        /// </summary>
        byte splashAlpha;
        Texture2D TLoadingScreen;
        Texture2D LoadingShip;
        Texture2D LoadingText;
        Texture2D LoadingCompletedText;
        /// <summary>
        /// Top-left corner, in design-resolution coordinates, of the spinning loading-ship sprite
        /// in the bottom-right of the loading screen.
        /// </summary>
        Vector2 CompasPosition;
        Vector2 LoadingTextPosition;
        /// <summary>
        /// Nothing in this class assigns anything but null here, so every Start, Join and
        /// exit-signal step is behind a null check.
        /// </summary>
        Thread backgroundThread;
        /// <summary>
        /// Signalled to end the loading-animation loop. It is closed and replaced by a fresh
        /// unsignalled event on each zone change.
        /// </summary>
        EventWaitHandle backgroundThreadExit;
        /// <summary>
        /// Two-frame handshake for loading. The first frame that asks to load sets this and
        /// returns, and a later frame finds it true and does the real work.
        /// </summary>
        bool BackGroundThreadStarted = false;
        /// <summary>
        /// Time base that GetGameTime adds loading-animation elapsed time to.
        /// </summary>
        GameTime loadStartTime;
        /// <summary>
        /// Rotation source for the loading ship. It wraps back to zero once it passes 0.1 seconds.
        /// </summary>
        TimeSpan loadAnimationTimer;
        bool BackGroundThreadFirstTimeRun = true;
        bool gridDisplay = false;
        /// <summary>
        /// True until the first LEVEL_LOAD frame runs FirstTimeContentLoad. Until then the
        /// graphics-settings menu only reapplies LoadGraphicsSetings.
        /// </summary>
        bool firstTimeLoading = true;
        /// <summary>
        /// Current tutorial step. Steps below 18 show a numbered texture. Steps 18 to 21 are states
        /// with no texture. Steps above 19 let the spawner run.
        /// </summary>
        int tutorialIndex = 1;
        Texture2D tutorialTexture;
        Model moveTutorialModel;
        int moveTutorialTile = 0;
        Vector3 moveTutorialPosition;
        bool moveTutorialPositionDirection = false;
        float moveTutorialRotY = 0;
        /// <summary>
        /// Status text that the loading animation draws at the top-left. LevelLoad() updates it
        /// before each stage.
        /// </summary>
        string CurrentLoading = "";
        /// <summary>
        /// Save slot taken from the menu's integer variable. A value of 0 makes LEVEL_LOAD start a
        /// new game through LevelLoad().
        /// </summary>
        int loadSlotID;
        /// <summary>
        /// Zone number from 1 to 4. It also names the zone's enemy-state file in Saves/Zones.
        /// </summary>
        uint levelID = 0;
        /// <summary>
        /// Set when GamePlayUpdate requests a zone change, so LEVEL_LOAD runs changeLevel instead
        /// of a fresh or slot load.
        /// </summary>
        bool isChangeLevel;
        /// <summary>
        /// The active menu. It is set to null when gameplay resumes, so only the menu states call
        /// into it.
        /// </summary>
        PhantasmLib.Menu_Manager menu;
        /// <summary>
        /// Set while the pause menu's warning screen is up. It lets a following "Title" or "save"
        /// button act.
        /// </summary>
        bool warningShown;
        /// <summary>
        /// Fade-in alpha for the tutorial overlay. It rises by one per TutorialUpdate and stops at
        /// 200.
        /// </summary>
        byte TutorialTextureAlpha;
        Texture2D trophyHUDTexture;

        #endregion

        #region "Initialization"

        public Game1()
        {
            // Multisampling is requested off before the device settings are first applied.
            // LoadGraphicsSetings later tries again with it on.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            try
            {
                graphics.PreferMultiSampling = false;
                graphics.ApplyChanges();
            }
            catch
            {
                graphics.PreferMultiSampling = false;
                graphics.ApplyChanges();
            }
        }
        protected override void Initialize()
        {
            // The Create option makes the Personal folder exist before the nested Saves and Zones
            // folders are built under it.
            string path = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);

            path = @path + "/VALMELOR";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = @path + "/Content";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = @path + "/Saves";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The four zone files are seeded only when the Zones folder is first created. Each
            // holds three zero lines that changeLevel later reads through EnemyManager.Load.
            path = @path + "/Zones";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                StreamWriter sw = File.CreateText(path + "/1.txt");
                sw.WriteLine(0);//Monsters
                sw.WriteLine(0);//Enemy Respawn
                sw.WriteLine(0);//MonsterCursed
                sw.Close();
                sw = File.CreateText(path + "/2.txt");
                sw.WriteLine(0);//Monsters
                sw.WriteLine(0);//Enemy Respawn
                sw.WriteLine(0);//MonsterCursed
                sw.Close();
                sw = File.CreateText(path + "/3.txt");
                sw.WriteLine(0);//Monsters
                sw.WriteLine(0);//Enemy Respawn
                sw.WriteLine(0);//MonsterCursed
                sw.Close();
                sw = File.CreateText(path + "/4.txt");
                sw.WriteLine(0);//Monsters
                sw.WriteLine(0);//Enemy Respawn
                sw.WriteLine(0);//MonsterCursed
                sw.Close();
                sw.Dispose();
            }

            // Uses the viewport aspect ratio at startup. LoadGraphicsSetings rebuilds it after the
            // resolution changes.
            Projection = Matrix.CreatePerspectiveFieldOfView(
            MathHelper.ToRadians(60),
            graphics.GraphicsDevice.Viewport.AspectRatio,
            0.5f,
            3000.0f);
            cam = new PhantasmLib.Camera(Vector3.Zero);

            // Old and current states start equal, so the first frame reports no key or button as
            // newly pressed.
            currentKeyState = oldKeyState = Keyboard.GetState();
            currentMouseState = oldMouseState = Mouse.GetState();

            backgroundThread = null;
            // Starts unsignalled, so the loading loop keeps drawing until LEVEL_LOAD calls Set.
            backgroundThreadExit = new ManualResetEvent(false);
            BackGroundThreadStarted = false;
            BackGroundThreadFirstTimeRun = true;

            // Re-runs the sampler setup after each device reset.
            GraphicsDevice.DeviceReset += new EventHandler<EventArgs>(GraphicsDevice_DeviceReset);
            base.Initialize();
        }
        /// <summary>
        /// Puts point-clamp sampling back on all 16 sampler slots after each device reset.
        /// </summary>
        private void GraphicsDevice_DeviceReset(object sender, EventArgs e)
        {
            for (int i = 0; i < 16; ++i)
            {
                this.GraphicsDevice.SamplerStates[i] = SamplerState.PointClamp;
            }
        }
        /// <summary>
        /// Order matters here. LoadingShip and LoadingText must be loaded before
        /// LoadGraphicsSetings, because it reads their sizes to place them. LoadGraphicsSetings
        /// must run before InitializeDebug and Menu_Manager.StaticInit, which receive the 2D
        /// transform it computes.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            SF = Content.Load<SpriteFont>(@".\Font\menu");

            TLoadingScreen = Content.Load<Texture2D>(@".\HUD\Loading screen");
            LoadingText = Content.Load<Texture2D>(@".\HUD\Loading Text");
            LoadingCompletedText = Content.Load<Texture2D>(@".\HUD\Loading Completed Text");
            LoadingShip = Content.Load<Texture2D>(@".\HUD\LoadingShip");
            splashCounter = 0;
            splashAlpha = 0;
            splashScreen = Content.Load<Texture2D>(@".\splash\valmelor");

            PhantasmLib.Sound_Handler.Initialize();
            LoadGraphicsSetings();
            PhantasmLib.Sound_Handler.InitializeDebug(spriteBatch, SF, ref globalTransformation2D);
            PhantasmLib.Asset_Handler.StaticInit(GraphicsDevice, Content, true);

            //Initialize the parts of the game that could be called before theplayer has done anything.
            PhantasmLib.Menu_Manager.StaticInit(GraphicsDevice, Content, globalTransformation2D);
        }
        /// <summary>
        /// Runs once, on the first LEVEL_LOAD frame. It initializes the gameplay statics that the
        /// level loaders depend on and hands them the shared projection and HUD transforms by ref.
        /// </summary>
        private void FirstTimeContentLoad()
        {
            PhantasmLib.ParticleSystemSettings.StaticInit(GraphicsDevice);
            PhantasmLib.ParticleSystem.StaticInitialize(Content,GraphicsDevice);
            PhantasmLib.Asset_Handler.LoadGameAssets();
            PhantasmLib.Projectiles.StaticInit(GraphicsDevice, Content);
            PhantasmLib.Robot.staticInit(GraphicsDevice, Content, ref Projection, false);
            PhantasmLib.Robot_Handler.staticInit(Content);
            NPC_Character.StaticInit(Content, ref Projection);
            PhantasmLib.level_model.staticInit(GraphicsDevice, ref Projection);
            levels = new PhantasmLib.Levels_Manager();
            drawScreenShot = false;
            // Receives both HUD transforms. InitializeGraphics later pushes new values to it
            // through setGlobal2DTransformations.
            PlayerShip.StaticInit(GraphicsDevice, Content, ref Projection,ref globalTransformation2D_hud,ref globalTransformation2D_hud1);
            shipPickUp.staticInit(Content, ref Projection);
            PhantasmLib.Menu_Manager.setSringList1MaxCount(5);//5 areas visited
            // The string list 2 limit is 50 and the int list 1 limit is 5, set alongside the
            // commented five-area string list.
            PhantasmLib.Menu_Manager.setIntList1MaxCount(5);
            PhantasmLib.Menu_Manager.setSringList2MaxCount(50);

            PhantasmLib.SkyBox.StaticInit(Content, GraphicsDevice, ref Projection);
            PhantasmLib.SkyBox.LoadTetuture("sky_skybox_d");
            Dialogue_Handler.SetDrawRequiredParams(ref spriteBatch, ref SF, ref globalTransformation2D);

        }
        /// <summary>
        /// Sets the back buffer to the default (design) resolution, then derives 2D scale and
        /// letterbox offsets from the configured resolution against that back buffer, then switches
        /// to the configured resolution. For example, a 1280x720 default and a 1920x1200 setting
        /// give scaleX 1.5 and scaleY 1.667, so scale is 1.5. The width delta is 0 and the height
        /// delta is 1200 - 1080 = 120.
        /// </summary>
        private void LoadGraphicsSetings()
        {
            PhantasmLib.Graphics_Settings.LoadSettings();
            graphics.PreferredBackBufferHeight = PhantasmLib.Graphics_Settings.DefaultscreenHeight;
            graphics.PreferredBackBufferWidth = PhantasmLib.Graphics_Settings.DefaultscreenWidth;
            graphics.ApplyChanges();

            Vector3 scalar;
            // The back buffer still has the default size here, so these ratios are configured size
            // over design size.
            float scaleX = (float)PhantasmLib.Graphics_Settings.screenWidth / (float)GraphicsDevice.PresentationParameters.BackBufferWidth;
            float scaleY = (float)PhantasmLib.Graphics_Settings.screenHeight / (float)GraphicsDevice.PresentationParameters.BackBufferHeight;
            // Taking the smaller ratio keeps the aspect ratio, so the other axis leaves a border.
            float scale = Math.Min(scaleX, scaleY);
            scalar = new Vector3(scale, scale, 1);

            // The unused border on each axis after uniform scaling. One of the two is zero.
            float screenWidth_delta = Math.Abs(PhantasmLib.Graphics_Settings.screenWidth - GraphicsDevice.PresentationParameters.BackBufferWidth * scale);
            float screenHeight_delta = Math.Abs(PhantasmLib.Graphics_Settings.screenHeight - GraphicsDevice.PresentationParameters.BackBufferHeight * scale);
            // Take into account the special cases where the backbuffer dimensions
            // do not equal the resolution. This code adjusts the translation so that
            // it compensates for the border around the screen.
            Vector3 translation = new Vector3((screenWidth_delta) / 2, (screenHeight_delta) / 2, 0);
            // Shifts the HUD by the whole border, pinning it to the bottom-right. In the example
            // above the shift is (0, 120), while the centered transform uses (0, 60).
            Vector3 translation_hud = new Vector3((screenWidth_delta), (screenHeight_delta), 0);
            // Shifts only horizontally, so this HUD stays at the top edge while moving right by
            // the full width border.
            Vector3 translation_hud1 = new Vector3((screenWidth_delta), (0), 0);


            // Compute a scale matrix and a translation matrix.
            globalTransformation2D = Matrix.CreateScale(scalar) * Matrix.CreateTranslation(translation);
            globalTransformation2D_hud = Matrix.CreateScale(scalar) * Matrix.CreateTranslation(translation_hud);
            globalTransformation2D_hud1 = Matrix.CreateScale(scalar) * Matrix.CreateTranslation(translation_hud1);

            // Tries the configured mode with multisampling. If ApplyChanges throws, the catch
            // applies the same mode without it.
            try
            {
                graphics.PreferredBackBufferHeight = PhantasmLib.Graphics_Settings.screenHeight;
                graphics.PreferredBackBufferWidth = PhantasmLib.Graphics_Settings.screenWidth;
                graphics.IsFullScreen = PhantasmLib.Graphics_Settings.FullScreen;
                graphics.PreferMultiSampling = true;
                graphics.ApplyChanges();
            }
            catch
            {
                graphics.PreferredBackBufferHeight = PhantasmLib.Graphics_Settings.screenHeight;
                graphics.PreferredBackBufferWidth = PhantasmLib.Graphics_Settings.screenWidth;
                graphics.IsFullScreen = PhantasmLib.Graphics_Settings.FullScreen;
                graphics.PreferMultiSampling = false;
                graphics.ApplyChanges();
            }

            //Set All Static Variables
            PhantasmLib.Menu_Manager.setGlobal2DTransform(ref globalTransformation2D);
            PhantasmLib.Sound_Handler.setBackgroundVolume(PhantasmLib.Graphics_Settings.VolumeBG);
            PhantasmLib.Sound_Handler.setFXVolume(PhantasmLib.Graphics_Settings.VolumeForeground);
            PhantasmLib.Sound_Handler.setAMBVolume(PhantasmLib.Graphics_Settings.VolumeAmbient);


            // The loading sprites are placed in design-resolution coordinates because they are
            // drawn through globalTransformation2D, which scales them.
            CompasPosition = new Vector2(PhantasmLib.Graphics_Settings.DefaultscreenWidth - LoadingShip.Width, PhantasmLib.Graphics_Settings.DefaultscreenHeight - LoadingShip.Height);
            LoadingTextPosition = new Vector2(0, PhantasmLib.Graphics_Settings.DefaultscreenHeight - LoadingText.Height);


            // Rebuilt because the viewport aspect ratio may have changed with the new back buffer.
            Projection = Matrix.CreatePerspectiveFieldOfView(
            MathHelper.ToRadians(60),
            graphics.GraphicsDevice.Viewport.AspectRatio,
            0.5f,
            3000.0f);
        }
        /// <summary>
        /// Switches zones while keeping each zone's enemies. It writes the outgoing zone's enemy
        /// state to its zone file, resets the enemy manager, and reads the incoming zone's file.
        /// The save must happen before levelID is reassigned and before EnemyManager.StaticInit, or
        /// the wrong file or an emptied state would be written.
        /// </summary>
        private void changeLevel()
        {
            PhantasmLib.Sound_Handler.StopAll();
            cam = new PhantasmLib.Camera(Vector3.Zero);
            levels.setLevelbyName(LevelName);
            World_Map.setCurrentLevelName(LevelName);
            levels.loadModels();
            string terrainName = levels.getName();
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            // levelID still holds the zone being left at this point.
            path = path + "/VALMELOR/Content/Saves/Zones/" + levelID.ToString() + ".txt";
            StreamWriter sw = new StreamWriter(path);
            PhantasmLib.EnemyManager.Save(ref sw);
            sw.Close();
            sw.Dispose();


            PhantasmLib.Grid.StaticInit(Content, terrainName + ".txt");
            PhantasmLib.EnemyManager.StaticInit(false,false);
            levelID = 0;
            // Maps the new LevelName to its zone number. Any name other than Terrain_1 to
            // Terrain_3 becomes 4.
            if (LevelName == "Terrain_1")
            {
                levelID = 1;
            }
            else if (LevelName == "Terrain_2")
            {
                levelID = 2;
            }
            else if (LevelName == "Terrain_3")
            {
                levelID = 3;
            }
            else
            {
                levelID = 4;
            }
            PlayerShip.ChangeLevel(levelID);
            Spawner.StaticInitialization(levelID);

            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            path = path + "/VALMELOR/Content/Saves/Zones/" + levelID.ToString() + ".txt";
            // Reads the file written when this zone was last left, or the three-zero seed from
            // Initialize.
            StreamReader sr = new StreamReader(path);
            PhantasmLib.EnemyManager.Load(ref sr, 2030);
            sr.Close();
            sr.Dispose();

            // Per-level port and curve scripts live under the level's script root inside
            // Content/Levels.
            string scriptPath = "./Content/Levels" + levels.getScriptRootPath();
            Ports.Initialize(scriptPath + "\\Port Tiles.txt", (short)levels.currentLevel);
            PhantasmLib.Curve_Manager.Initialize(scriptPath + "\\Curves.txt");
            NPC_Handler.Initialize(GraphicsDevice);
            Merchant_Handler.Initialize(Content, (short)levels.currentLevel);

            // Clears the pending slot selection, so Save and the menus see no save or load
            // request.
            PhantasmLib.Menu_Manager.setIntVar2(-1);

            warningShown = false;
            GC.Collect();
            // Leaves the loading state. Update then waits for Space on the load-complete screen.
            gameState = PhantasmLib.GameStates.LOAD_COMPLETE;
        }
        /// <summary>
        /// Starts a new game in Terrain_1, zone 1. It sets CurrentLoading before each stage so the
        /// loading screen can show progress.
        /// </summary>
        private void LevelLoad()
        {
            LevelName = "Terrain_1";
            levelID = 1;
            CurrentLoading = "Stoping Sounds";
            PhantasmLib.Sound_Handler.StopAll();
            CurrentLoading = "Loading Levels";
            levels.setLevelbyName(LevelName);
            World_Map.setCurrentLevelName(LevelName);
            // -1 matches no case in GamePlayUpdate's map-level switch, so it leaves LevelName
            // unchanged and requests no zone change.
            World_Map.setLevelID(-1);
            levels.loadModels();
            CurrentLoading = "Initializing Enemies";
            PhantasmLib.EnemyManager.StaticInit(false, false);
            CurrentLoading = "Initializing Camera";
            cam = new PhantasmLib.Camera(Vector3.Zero);
            CurrentLoading = "Nav Grid";
            string terrainName = levels.getName();
            PhantasmLib.Grid.StaticInit(Content, terrainName + ".txt");
            CurrentLoading = "Initializing Birds";
            Birds.Initialize(Content, Projection);
            CurrentLoading = "Initializing Player";
            PlayerShip.LevelInit();
            CurrentLoading = "Initializing Ports and Curves";
            string scriptPath = "./Content/Levels" + levels.getScriptRootPath();
            Ports.Initialize(scriptPath + "\\Port Tiles.txt", (short)levels.currentLevel);
            PhantasmLib.Curve_Manager.Initialize(scriptPath + "\\Curves.txt");
            CurrentLoading = "Initializing NPC";
            NPC_Handler.Initialize(GraphicsDevice);
            // A new game restarts the tutorial at step 1.
            tutorialIndex = 1;
            CurrentLoading = "Initializing Merchant Ships";
            Merchant_Handler.Initialize(Content, (short)levels.currentLevel, true);
            CurrentLoading = "Initializing Quests";
            Quests.Initialize(ref globalTransformation2D);
            CurrentLoading = "Initializing Spawns";
            Spawner.StaticInitialization(levelID);

            PhantasmLib.Menu_Manager.setIntVar2(-1);
            warningShown = false;
            CurrentLoading = "Initializing Trophies";
            TrophiesScreen.Initialize();
            CurrentLoading = "Collecting Garbage";
            GC.Collect();
            gameState = PhantasmLib.GameStates.LOAD_COMPLETE;
        }
        /// <summary>
        /// Restores a save slot. The first line, the save date, is skipped. The level name and
        /// tutorial step are read next. The same reader is then passed to each subsystem in turn,
        /// so this order must match the order Save writes its sections.
        /// </summary>
        private void LevelLoad(int slotID)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            path = path + "/VALMELOR/Content/Saves/Slot" + slotID.ToString() + ".txt";
            StreamReader sr = new StreamReader(path);
            sr.ReadLine();
            LevelName = sr.ReadLine();
            // Parsed with the invariant culture so the saved number reads the same whatever the
            // system locale.
            tutorialIndex = int.Parse(sr.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);

            // Same name-to-zone mapping as changeLevel. An unknown name becomes zone 4.
            levelID = 0;
            if (LevelName == "Terrain_1")
            {
                levelID = 1;
            }
            else if (LevelName == "Terrain_2")
            {
                levelID = 2;
            }
            else if (LevelName == "Terrain_3")
            {
                levelID = 3;
            }
            else
            {
                levelID = 4;
            }
            PhantasmLib.Sound_Handler.StopAll();
            PhantasmLib.EnemyManager.StaticInit(false, false);
            cam = new PhantasmLib.Camera(Vector3.Zero);
            levels.setLevelbyName(LevelName);
            World_Map.setCurrentLevelName(LevelName);
            World_Map.setLevelID(-1);
            levels.loadModels();
            string terrainName = levels.getName();
            PhantasmLib.Grid.StaticInit(Content, terrainName + ".txt");
            Birds.Initialize(Content, Projection);
            // The player is restored first. EnemyManager.Load below takes the player's tile from
            // it.
            PlayerShip.LevelInit(levelID, ref sr);
            Merchant_Handler.Initialize(Content, (short)levels.currentLevel, ref sr);
            Quests.Initialize(ref globalTransformation2D, ref sr);
            Spawner.StaticInitialization(levelID);
            PhantasmLib.EnemyManager.Load(ref sr, PlayerShip.getTile());
            TrophiesScreen.Initialize(ref sr);
            // Closed only after the last section has been read.
            sr.Close();
            sr.Dispose();

            string scriptPath = "./Content/Levels" + levels.getScriptRootPath();
            Ports.Initialize(scriptPath + "\\Port Tiles.txt", (short)levels.currentLevel);
            PhantasmLib.Curve_Manager.Initialize(scriptPath + "\\Curves.txt");
            NPC_Handler.Initialize(GraphicsDevice);
            // Shows the saved step's texture again. This only happens when the step is below 18.
            LoadTutorialTexture(tutorialIndex);

            PhantasmLib.Menu_Manager.setIntVar2(-1);

            warningShown = false;
            GC.Collect();
            gameState = PhantasmLib.GameStates.LOAD_COMPLETE;
        }
        /// <summary>
        /// Changes the tutorial step only while both the current and the new step are below 18.
        /// Once a step of 18 or higher is reached, a call is ignored unless tutorialIndex is
        /// lowered first, as TutorialUpdate does when it moves from 18 to 8.
        /// </summary>
        private void LoadTutorialTexture(int newTutVal)
        {
            if (tutorialIndex < 18 && newTutVal < 18)
            {
                tutorialIndex = newTutVal;
                // Restarts the fade-in for the new texture.
                TutorialTextureAlpha = 0;
                tutorialTexture = Content.Load<Texture2D>(@".\HUD\Dialogues\Tutorials\" + tutorialIndex.ToString());
                // Step 4 places a bobbing move cursor on a random non-colliding tile whose index
                // is within 4 of the player's tile. TutorialUpdate waits for the ship to reach
                // that tile.
                if (tutorialIndex == 4)
                {
                    moveTutorialModel = Content.Load<Model>(@".\Cursor\cursor_move");
                    moveTutorialTile = PhantasmLib.Grid.getRandomNonCollidingTile(PlayerShip.getTile() - 4, PlayerShip.getTile() + 4);
                    moveTutorialPosition = PhantasmLib.Grid.getTilePosition(moveTutorialTile);
                    moveTutorialPositionDirection = true;
                    moveTutorialRotY = 0;
                }
                else
                {
                    moveTutorialModel = null;
                }
            }
        }
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Prepares the load screen. All seven slots start disabled and blank, then each
        /// Slot&lt;N&gt;.txt found enables button N-1 and shows the file's last write time. For
        /// example, "Slot3.txt" strips to "3", fills text_Slot3 and enables button index 2. A .txt
        /// name that isn't Slot plus a number makes int.Parse throw.
        /// </summary>
        private void initializeLoadScreen()//used by save and load
        {
            string savePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            savePath = savePath + "/VALMELOR/Content/Saves";
            string[] Dir = Directory.GetFiles(savePath, "*.txt");
            string varName;
            string strVal;
            for (int i = 0; i < 7; ++i)
            {
                menu.disableButton(0, i);
                varName = "text_Slot" + (i + 1).ToString();
                menu.setTextBoxTextID(varName, "");

            }
            for (int i = 0; i < Dir.Length; ++i)
            {
                strVal = Path.GetFileName(Dir[i]).Replace("Slot", "");
                strVal = strVal.Replace(".txt", "");
                varName = "text_Slot" + strVal;
                string data = File.GetLastWriteTime(Dir[i]).ToString();
                menu.setTextBoxTextID(varName, data);
                menu.enableButton(0, int.Parse(strVal, System.Globalization.CultureInfo.InvariantCulture) - 1);
            }
            // Clears any earlier slot choice, so a load starts only after a slot is picked on this
            // screen.
            PhantasmLib.Menu_Manager.setIntVar2(-1);
        }

        /// <summary>
        /// Fills the save screen. Every slot shows "EMPTY" unless a matching Slot&lt;N&gt;.txt
        /// exists, in which case it shows that file's last write time. Buttons are left as they
        /// are.
        /// </summary>
        private void InitializeSaveScrn()
        {
            string savePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
            savePath = savePath + "/VALMELOR/Content/Saves";
            string[] Dir = Directory.GetFiles(savePath, "*.txt");
            string varName;
            for (int i = 0; i < 7; ++i)
            {
                varName = "text_Slot" + (i + 1).ToString();
                menu.setTextBoxTextID(varName, "EMPTY");
            }
            for (int i = 0; i < Dir.Length; ++i)
            {
                varName = Path.GetFileName(Dir[i]).Replace("Slot", "");
                varName = varName.Replace(".txt", "");
                varName = "text_Slot" + varName;
                string data = File.GetLastWriteTime(Dir[i]).ToString();
                menu.setTextBoxTextID(varName, data);
            }
        }


        #endregion

        #region "Upadate"

        protected override void Update(GameTime gameTime)
        {
            //Collect Mouse and Keyboard Data
            currentKeyState = Keyboard.GetState();
            currentMouseState = Mouse.GetState();

            // Each branch handles one screen. Branches that return early skip the old-state copy
            // at the end, so the next frame compares against older input.
            switch (gameState)
            {
                #region "Main Menu"
                // Only reacts while the window is focused. menu.Update returns the name of the
                // activated item and may itself change gameState.
                case PhantasmLib.GameStates.MAIN_MENU://MEnu
                    if (base.IsActive)
                    {
                        string name = menu.Update(ref gameState);
                        if (name == "EXIT")
                        {
                            this.Exit();
                        }
                        else if (name == "load game")
                        {
                            initializeLoadScreen();
                        }
                        else if (name.Contains("settings"))
                        {
                            menu.LoadSettings();
                        }
                        else if (name.Contains("initializeGraphics"))
                        {
                            // Before the first level load the gameplay statics don't exist, so
                            // only the settings are applied. After that, InitializeGraphics also
                            // pushes the new transforms and projection to them.
                            if (firstTimeLoading)
                            {
                                LoadGraphicsSetings();
                            }
                            else
                            {
                                InitializeGraphics();
                            }
                        }
                        // Any slot value other than -1 starts loading. The first such frame only
                        // sets the handshake flag and returns, and a later frame switches to
                        // LEVEL_LOAD.
                        if (PhantasmLib.Menu_Manager.getIntVar2() != -1)//if true load game
                        {
                            loadSlotID = PhantasmLib.Menu_Manager.getIntVar2();
                            if (BackGroundThreadStarted == false)
                            {
                                if (backgroundThread != null)
                                {
                                    loadStartTime = gameTime;
                                    backgroundThread.Start();
                                }
                                BackGroundThreadStarted = true;
                                return;
                            }
                            else
                            {
                                gameState = PhantasmLib.GameStates.LEVEL_LOAD;
                            }
                        }
                        PhantasmLib.Sound_Handler.update(Vector3.Zero);
                    }
                    break;
                #endregion

                #region "Pause Menu"
                // The pause menu. Escape or a CloseMenu with no submenu open resumes gameplay,
                // restores bloom and drops the menu.
                case PhantasmLib.GameStates.MENU:
                    if (base.IsActive)
                    {
                        bool resumeGame = false;
                        if (currentKeyState.IsKeyDown(Keys.Escape) && oldKeyState.IsKeyUp(Keys.Escape))
                        {
                            PhantasmLib.Sound_Handler.ResumeAll();
                            gameState = PhantasmLib.GameStates.GAMEPLAY;
                            resetBloom();
                            resumeGame = true;
                        }
                        // Captured before menu.Update, so the checks below refer to the screens
                        // open at the start of this frame.
                        string menu0 = menu.getMenuName();
                        string menu1 = menu.getMenu1Name();
                        string name = menu.Update(ref gameState);
                        if (name.Contains("settings"))
                        {
                            menu.LoadSettings();
                        }
                        else if (name.Contains("initializeGraphics"))
                        {
                            InitializeGraphics();
                        }
                        if (menu1 == "warning")
                        {
                            warningShown = true;
                        }
                        // After the warning screen has been seen, a "Title" item returns to the
                        // title menu without bloom, and a "save" item saves.
                        if (warningShown && name != "NULL")
                        {
                            if (name.Contains("Title"))
                            {
                                warningShown = false;
                                menu = new PhantasmLib.Menu_Manager("title");
                                if (this.Components.Contains(bloom))
                                {
                                    this.Components.Remove(bloom);
                                }
                                bloom = null;
                                gameState = PhantasmLib.GameStates.MAIN_MENU;
                            }
                            else if (name.Contains("save"))
                            {
                                warningShown = false;
                                Save();
                            }
                        }
                        // Save runs every frame while a save screen is open. It writes only once a
                        // slot is chosen, and then the labels are refreshed with the new write
                        // time.
                        if (menu1.Contains("save") || menu0.Contains("save"))
                        {
                            Save();
                            InitializeSaveScrn();
                            if (name.Contains("Title"))
                            {
                                warningShown = false;
                                menu = new PhantasmLib.Menu_Manager("title");
                                if (this.Components.Contains(bloom))
                                {
                                    this.Components.Remove(bloom);
                                }
                                bloom = null;
                                gameState = PhantasmLib.GameStates.MAIN_MENU;

                            }
                        }
                        if (name.Contains("CloseMenu"))
                        {
                            if (menu1 == "null")
                            {
                                PhantasmLib.Sound_Handler.ResumeAll();
                                gameState = PhantasmLib.GameStates.GAMEPLAY;
                                resetBloom();
                                resumeGame = true;
                            }
                            else if (menu1.Contains("load"))
                            {
                                // Loading from the pause menu first clears the menu's lists, then
                                // uses the same two-frame handshake as the title menu.
                                if (PhantasmLib.Menu_Manager.getIntVar2() != -1)
                                {
                                    PhantasmLib.Menu_Manager.clearIntList1();
                                    PhantasmLib.Menu_Manager.clearStringList1();
                                    PhantasmLib.Menu_Manager.clearStringList2();
                                    //if true load game
                                    loadSlotID = PhantasmLib.Menu_Manager.getIntVar2();
                                    if (BackGroundThreadStarted == false)
                                    {
                                        if (backgroundThread != null)
                                        {
                                            loadStartTime = gameTime;
                                            backgroundThread.Start();
                                        }
                                        BackGroundThreadStarted = true;
                                        return;
                                    }
                                    else
                                    {
                                        gameState = PhantasmLib.GameStates.LEVEL_LOAD;
                                    }
                                }
                            }
                        }
                        if (name.Contains("save"))
                        {
                            InitializeSaveScrn();
                        }
                        else if (name.Contains("load"))//Must Be Second save will reist this.
                        {
                            initializeLoadScreen();
                        }
                        // Keeps positional audio centred on the player while paused.
                        PhantasmLib.Sound_Handler.update(PlayerShip.getPosition());
                        if (resumeGame == true)
                        {
                            menu = null;
                        }
                    }
                    break;
                #endregion

                #region "Dialogue"
                // Dialogue_Handler.Update returns false when the dialogue ends. The quest it
                // carried is then added, and some quest indices trigger follow-ups.
                case PhantasmLib.GameStates.DIALOGUE:
                    if (base.IsActive)
                    {
                        if (Dialogue_Handler.Update() == false)
                        {
                            gameState = PhantasmLib.GameStates.GAMEPLAY;
                            // The current quest is reset to -1 before AddQuest runs.
                            Quests.currentQuest = -1;
                            Quests.AddQuest(Dialogue_Handler.getQuestTitle(), Dialogue_Handler.getQuestIndex());
                            if (Dialogue_Handler.getQuestIndex() == 1)
                            {
                                // Setting 1 first ensures the step-below-18 guard in
                                // LoadTutorialTexture passes even if the tutorial had finished.
                                tutorialIndex = 1;
                                LoadTutorialTexture(1);
                            }
                            if (Dialogue_Handler.getQuestIndex() == 2)
                            {
                                LoadTutorialTexture(9);
                            }
                            // Quest index 20 ends play and returns to the title menu with bloom
                            // removed.
                            if (Dialogue_Handler.getQuestIndex() == 20)
                            {
                                warningShown = false;
                                menu = new PhantasmLib.Menu_Manager("title");
                                if (this.Components.Contains(bloom))
                                {
                                    this.Components.Remove(bloom);
                                }
                                bloom = null;
                                gameState = PhantasmLib.GameStates.MAIN_MENU;
                            }
                            Dialogue_Handler.CleanUp();
                        }
                    }
                    PhantasmLib.Sound_Handler.update(Vector3.Zero);
                    break;
                #endregion

                #region "Loading"
                // Loads the level. Bloom is taken out so the loading screen is not post-processed.
                // The gameplay statics are created on the first pass.
                case PhantasmLib.GameStates.LEVEL_LOAD:
                    {
                        this.Components.Remove(bloom);
                        if (firstTimeLoading == true)
                        {
                            FirstTimeContentLoad();
                            firstTimeLoading = false;
                        }
                        // This is false after a zone change, so the first LEVEL_LOAD frame only
                        // sets the flag and returns. The load runs on the next frame.
                        if (BackGroundThreadStarted == false)
                        {
                            if (backgroundThread != null)
                            {
                                loadStartTime = gameTime;
                                backgroundThread.Start();
                            }
                            BackGroundThreadStarted = true;
                            return;
                        }
                        else
                        {
                            // A zone change takes priority. Otherwise slot 0 starts a new game and
                            // any other slot is read from its save file.
                            if (isChangeLevel)
                            {
                                changeLevel();
                                isChangeLevel = false;
                            }
                            else if (loadSlotID == 0)
                            {
                                LevelLoad();

                            }
                            else
                            {
                                LevelLoad(loadSlotID);
                            }
                            // One update of robots, particles and level models against the current
                            // View runs before the load-complete screen.
                            TimeSpan elapsedTime = gameTime.ElapsedGameTime;
                            PhantasmLib.Robot.staticUpdate((float)elapsedTime.TotalSeconds, View);
                            PhantasmLib.ParticleSystem.SetCamera(View, Projection);
                            PhantasmLib.level_model.update(View, (float)gameTime.TotalGameTime.TotalSeconds);

                            // Signalling the exit event ends BackgroundWorkerThread's WaitOne
                            // loop, and Join waits for it to finish.
                            if (backgroundThread != null)
                            {
                                backgroundThreadExit.Set();
                                backgroundThread.Join();
                                Thread.Sleep(1000);
                            }
                            PhantasmLib.Sound_Handler.update(Vector3.Zero);
                        }
                        break;
                    }
                #endregion

                #region "Load Complete"
                // Space starts play. With quest 0 current it opens the first quest's dialogue.
                // Otherwise it goes straight to gameplay.
                case PhantasmLib.GameStates.LOAD_COMPLETE:
                    {
                        if (currentKeyState.IsKeyDown(Keys.Space) && oldKeyState.IsKeyUp(Keys.Space))
                        {
                            if (Quests.currentQuest == 0)
                            {
                                Dialogue_Handler.StaticIntialization("\\Quest\\1");
                                gameState = PhantasmLib.GameStates.DIALOGUE;
                            }
                            else
                            {
                                gameState = PhantasmLib.GameStates.GAMEPLAY;
                            }
                            // Bloom is added only if enabled and not already a component.
                            // resetBloom then applies the configured preset, or removes bloom if
                            // it is disabled.
                            if (PhantasmLib.Graphics_Settings.Bloom == true)
                            {
                                if (!this.Components.Contains(bloom))
                                {
                                    bloom = new BloomComponent(this);
                                    bloom.DrawOrder = 1;
                                    this.Components.Add(bloom);
                                }
                            }
                            resetBloom();
                            menu = null;
                            // One gameplay update runs right away so View and the world state are
                            // set before the first gameplay Draw.
                            GamePlayUpdate((float)gameTime.ElapsedGameTime.TotalSeconds, (float)gameTime.TotalGameTime.TotalSeconds);
                        }
                        PhantasmLib.Sound_Handler.update(Vector3.Zero);
                    }
                    break;
                #endregion

                #region "Splash Screen"
                // A click during the first image jumps to the second image's fade-in. A click
                // during the second image goes straight to the title menu.
                case PhantasmLib.GameStates.SPLASH:
                    if (base.IsActive && currentMouseState.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                    {
                        if (splashCounter < 2)
                        {
                            splashCounter = 2;
                            splashScreen = Content.Load<Texture2D>(@".\splash\elsator");
                        }
                        else
                        {
                            splashScreen = null;
                            menu = new PhantasmLib.Menu_Manager("title");
                            PhantasmLib.Menu_Manager.setIntVar2(-1);
                            gameState = PhantasmLib.GameStates.MAIN_MENU;
                        }
                    }
                    // The byte alpha goes from 0 up to 255 and back down, one step per frame. Each
                    // phase ends exactly at 255 or 0, so it never wraps.
                    if (splashCounter == 0)//Fade in 1
                    {
                        splashAlpha++;
                        if (splashAlpha >= 255)
                        {
                            splashCounter = 1;
                        }
                    }
                    else if (splashCounter == 1)//Fade out 1
                    {
                        splashAlpha--;
                        if (splashAlpha <= 0)
                        {
                            splashCounter = 2;
                            splashScreen = Content.Load<Texture2D>(@".\splash\elsator");

                        }
                    }
                    else if (splashCounter == 2)//Fade in 2
                    {
                        splashAlpha++;
                        if (splashAlpha >= 255)
                        {
                            splashCounter = 3;
                        }
                    }
                    else//Fade out 2
                    {
                        splashAlpha--;
                        if (splashAlpha <= 0)
                        {
                            splashScreen = null;
                            menu = new PhantasmLib.Menu_Manager("title");
                            PhantasmLib.Menu_Manager.setIntVar2(-1);
                            gameState = PhantasmLib.GameStates.MAIN_MENU;
                        }
                    }
                    PhantasmLib.Sound_Handler.update(Vector3.Zero);
                    break;
                #endregion

                #region "Game Over"
                // Game over offers loading a slot, using the same slot test and two-frame
                // handshake as the title menu.
                case PhantasmLib.GameStates.GAME_OVER:
                    if (base.IsActive)
                    {
                        string name = menu.Update(ref gameState);
                        if (name == "load game")
                        {
                            initializeLoadScreen();
                        }
                        if (PhantasmLib.Menu_Manager.getIntVar2() != -1)
                        {
                            //if true load game
                            loadSlotID = PhantasmLib.Menu_Manager.getIntVar2();
                            if (BackGroundThreadStarted == false)
                            {
                                if (backgroundThread != null)
                                {
                                    loadStartTime = gameTime;
                                    backgroundThread.Start();
                                }
                                BackGroundThreadStarted = true;
                                return;
                            }
                            else
                            {
                                gameState = PhantasmLib.GameStates.LEVEL_LOAD;
                            }
                        }
                        PhantasmLib.Sound_Handler.update(Vector3.Zero);
                    }
                    break;
                #endregion

                #region "Gameplay"
                case PhantasmLib.GameStates.GAMEPLAY://GAME PLAY
                    GamePlayUpdate((float)gameTime.ElapsedGameTime.TotalSeconds, (float)gameTime.TotalGameTime.TotalSeconds);
                    break;
                #endregion
            }
            // In gameplay, GamePlayUpdate has already made this copy. Repeating it here has no
            // effect.
            oldKeyState = currentKeyState;
            oldMouseState = currentMouseState;
        }
        /// <summary>
        /// Reapplies the graphics settings, then hands the new HUD transforms, 2D transform and
        /// projection to every subsystem holding a copy. Bloom rebuilds its render targets for the
        /// new back-buffer size.
        /// </summary>
        private void InitializeGraphics()
        {
            LoadGraphicsSetings();
            PlayerShip.setGlobal2DTransformations(ref globalTransformation2D_hud, ref globalTransformation2D_hud1);
            PhantasmLib.Menu_Manager.setGlobal2DTransform(ref globalTransformation2D);
            Dialogue_Handler.setGlobal2DTransformation(ref globalTransformation2D);
            Quests.set2DTranslation(ref globalTransformation2D);
            PhantasmLib.Robot.setProjection(ref Projection);
            NPC_Character.setProjection(ref Projection);
            PlayerShip.setProjection(ref Projection);
            shipPickUp.setProjection(ref Projection);
            PhantasmLib.SkyBox.setProjection(ref Projection);
            PhantasmLib.level_model.setProjection(ref Projection);
            Birds.setProjection(ref Projection);
            if (bloom != null)
            {
                bloom.MakeScreenTargets();
            }
        }
        /// <summary>
        /// Runs one gameplay frame. It handles input and the pause triggers, updates the camera and
        /// world, turns enemy damage into health changes, and runs quests, zone changes, autosave
        /// requests and trophies. Zone changes come from two sources: quest respawns and world-map
        /// travel.
        /// </summary>
        private void GamePlayUpdate(float elapsedTime, float TotalElapsedSeconds)
        {
            if (currentKeyState.IsKeyDown(Keys.PrintScreen) && oldKeyState.IsKeyUp(Keys.PrintScreen))
            {
                drawScreenShot = true;
            }
            if (currentKeyState.IsKeyDown(Keys.F11) && oldKeyState.IsKeyUp(Keys.F11))
            {
                // Step 21 is past every step TutorialUpdate handles and above the 19 threshold for
                // the spawner.
                tutorialIndex = 21;
            }
            PhantasmLib.Sound_Handler.update(PlayerShip.getPosition());
            // handleInput returns 99 to open the pause menu, -1 for nothing, or a tutorial step
            // number. That step is shown only if it is the next one. For example, at step 2 a
            // return of 3 loads texture 3, while a return of 5 is ignored.
            int tutorialIndexLast = PlayerShip.handleInput(ref gameState);
            if (tutorialIndexLast == 99)
            {
                PhantasmLib.Sound_Handler.PauseAll();
                menu = new PhantasmLib.Menu_Manager("pause menu");
                gameState = PhantasmLib.GameStates.MENU;
                this.blurScreen();
            }
            else if (tutorialIndexLast != -1)
            {
                if (tutorialIndex == tutorialIndexLast - 1)
                {
                    LoadTutorialTexture(tutorialIndexLast);
                }
            }
            View = cam.update(PlayerShip.CamYaw, PlayerShip.CamZoom, PlayerShip.LookAt);
            PhantasmLib.Projectiles.StaticUpdate(ref View, ref Projection);
            Birds.Update(View);
            PhantasmLib.ParticleSystem.SetCamera(View, Projection);
            NPC_Character.StaticUpdate(View);
            NPC_Handler.Update();
            PhantasmLib.EnemyManager.elapsedTime = elapsedTime;
            PhantasmLib.EnemyManager.UpdateGameVariables();// should be called every frame
            // The returned health change is applied below to either the merchant or the player.
            float healthChange = PhantasmLib.EnemyManager.update(true, PlayerShip.getPositionWithCheck(), PlayerShip.getBoundingBoxWithCheck(), PlayerShip.getTileWithCheck(), false);
            bool firstTimeEncounter = true;
            // The flag stays true only when the tutorial is at step 20 or later and no quest is
            // current.
            if (tutorialIndex < 20 || Quests.currentQuest != -1)
            {
                firstTimeEncounter = false;
            }
            Merchant_Handler.Update(true, firstTimeEncounter, elapsedTime);
            // While the merchant quest is undertaken, the enemy health change goes to the merchant
            // and the player receives 0.
            if (Merchant_Handler.getQuestState() == QUEST_STATUS.UNDERTAKEN)
            {
                Merchant_Handler.setHealth(healthChange);
                PlayerShip.setHealth(0);
            }
            else
            {
                PlayerShip.setHealth(healthChange);
            }
            if (PlayerShip.checkIfPlayerDied() == true)
            {
                blurScreen();
                menu = new PhantasmLib.Menu_Manager("game over");
                gameState = PhantasmLib.GameStates.GAME_OVER;
            }
            PhantasmLib.Robot.staticUpdate(elapsedTime, View);
            shipPickUp.StaticUpdate(View);
            PhantasmLib.level_model.update(View, TotalElapsedSeconds);
            PhantasmLib.SkyBox.Update(PlayerShip.getPosition());
            // The spawner runs only after the tutorial has passed step 19 and while quests 13, 18
            // and 26 are not current.
            if (tutorialIndex > 19 && Quests.currentQuest != 13 && Quests.currentQuest != 18 && Quests.currentQuest != 26)
            {
                Spawner.Update(elapsedTime);
            }

            SHIPSTATUS shipStatus = PlayerShip.Update(elapsedTime, ref gameState, true, View);
            // Escape, or losing window focus, pauses and blurs the scene unless the ship is
            // docked.
            if (shipStatus != SHIPSTATUS.DOCKED)
            {
                if (currentKeyState.IsKeyDown(Keys.Escape) && oldKeyState.IsKeyUp(Keys.Escape))
                {
                    PhantasmLib.Sound_Handler.PauseAll();
                    menu = new PhantasmLib.Menu_Manager("pause menu");
                    gameState = PhantasmLib.GameStates.MENU;
                    this.blurScreen();
                }
                if (!this.IsActive)
                {
                    PhantasmLib.Sound_Handler.PauseAll();
                    menu = new PhantasmLib.Menu_Manager("pause menu");
                    gameState = PhantasmLib.GameStates.MENU;
                    this.blurScreen();
                }
            }
            // Docking switches bloom to preset 7. Undocking restores the configured preset and
            // drops any menu.
            if (shipStatus == SHIPSTATUS.DOCKED)
            {
                if (this.Components.Contains(bloom))
                {
                    bloom.Settings = BloomSettings.PresetSettings[7];
                }
            }
            else if (shipStatus == SHIPSTATUS.UNDOCKING)
            {
                resetBloom();
                menu = null;
                if (tutorialIndex == 10)
                {
                    LoadTutorialTexture(11);
                }
            }
            // At step 19 with quest 3 current, the tutorial moves to step 13 and one enemy is
            // spawned on a tile within 4 of the player.
            if (Quests.currentQuest == 3 && tutorialIndex == 19)
            {
                // Set before the call so the step-below-18 guard in LoadTutorialTexture lets
                // texture 13 load.
                tutorialIndex = 13;
                Spawner.AddEnemy(1, PlayerShip.getTile() - 4, PlayerShip.getTile() + 4);
                LoadTutorialTexture(13);
            }
            Ports.Update(elapsedTime);
            // questUpdate can set gameState to LEVEL_LOAD to move the player to
            // Quests.playerSpawnLevelID.
            Quests.questUpdate(shipStatus, ref gameState, ref levelID, elapsedTime);
            int localLevelID;
            string localLevelName;
            if (gameState == PhantasmLib.GameStates.LEVEL_LOAD)
            {
                localLevelID = Quests.playerSpawnLevelID;
                localLevelName = LevelName;
                // Zone ids 1 to 4 map to Terrain_1 to Terrain_4. Any other id keeps the current
                // name.
                switch (localLevelID)
                {
                    case 1:
                        localLevelName = "Terrain_1";
                        break;
                    case 2:
                        localLevelName = "Terrain_2";
                        break;
                    case 3:
                        localLevelName = "Terrain_3";
                        break;
                    case 4:
                        localLevelName = "Terrain_4";
                        break;
                }
                // A different zone needs a full changeLevel. The handshake and exit event are
                // reset so LEVEL_LOAD starts from its first pass. In the same zone, the player is
                // moved to the spawn tile and gameplay resumes this frame.
                if (localLevelName != LevelName)
                {
                    World_Map.setLevelID(localLevelID);
                    LevelName = localLevelName;
                    isChangeLevel = true;
                    gameState = PhantasmLib.GameStates.LEVEL_LOAD;
                    backgroundThread = null;
                    backgroundThreadExit.Close();
                    backgroundThreadExit = new ManualResetEvent(false);
                    BackGroundThreadStarted = false;
                }
                else
                {
                    PlayerShip.SetTile(Quests.playerSpawnID);
                    gameState = PhantasmLib.GameStates.GAMEPLAY;
                    return;
                }
            }
            TutorialUpdate();
            // World-map travel uses the same id-to-name mapping. The -1 set by the loaders matches
            // no case and keeps the current zone.
            localLevelID = World_Map.getLevelID();
            localLevelName = LevelName;
            switch (localLevelID)
            {
                case 1:
                    localLevelName = "Terrain_1";
                    break;
                case 2:
                    localLevelName = "Terrain_2";
                    break;
                case 3:
                    localLevelName = "Terrain_3";
                    break;
                case 4:
                    localLevelName = "Terrain_4";
                    break;
            }
            if (localLevelName != LevelName)
            {
                LevelName = localLevelName;
                isChangeLevel = true;
                gameState = PhantasmLib.GameStates.LEVEL_LOAD;
                backgroundThread = null;
                backgroundThreadExit.Close();
                backgroundThreadExit = new ManualResetEvent(false);
                BackGroundThreadStarted = false;
            }
            levels.update(elapsedTime);
            // Called every frame. It writes only when a slot has been chosen in a menu.
            Save();
            // A true result means a trophy was earned, and its HUD icon is loaded by index. The
            // icon is dropped once the HUD timer reaches 0.
            if (TrophiesScreen.Update(elapsedTime) == true)
            {
                trophyHUDTexture = Content.Load<Texture2D>(@".\HUD\trophies\trophy" + TrophiesScreen.getHUDIndex());
            }
            if (TrophiesScreen.getHUDTimer() == 0)
            {
                trophyHUDTexture = null;
            }
            oldKeyState = currentKeyState;
            oldMouseState = currentMouseState;
        }
        /// <summary>
        /// Writes the chosen slot file: date, level name, tutorial step, then each subsystem's
        /// section in a fixed order. The load screen shows the file's last write time. Clearing the
        /// slot afterwards stops the next frame from writing again.
        /// </summary>
        private void Save()
        {
            int saveSlotID = PhantasmLib.Menu_Manager.getIntVar2();
            if (saveSlotID != -1)
            {
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create);
                path = path + "/VALMELOR/Content/Saves/Slot" + saveSlotID.ToString() + ".txt";
                StreamWriter sw = new StreamWriter(path);
                // LevelLoad(slotID) skips this line, so its content doesn't affect loading.
                sw.WriteLine(DateTime.Now.Date.Date);
                sw.WriteLine(LevelName);
                sw.WriteLine(tutorialIndex);
                PlayerShip.Save(ref  sw);
                Alchemy.save(ref sw);
                Armoury.save(ref sw);
                Inventory.save(ref sw);
                Merchant_Handler.Save(ref sw);
                Quests.Save(ref sw);
                PhantasmLib.EnemyManager.Save(ref sw);
                TrophiesScreen.Save(ref sw);
                sw.Close();
                sw.Dispose();
                File.SetLastAccessTime(path, DateTime.Now.Date);
                PhantasmLib.Menu_Manager.setIntVar2(-1);
                // Saving is itself tutorial step 15, so it advances to 16.
                if (tutorialIndex == 15)
                {
                    LoadTutorialTexture(16);
                }
            }
        }
        /// <summary>
        /// Advances the tutorial from the game state. Three separate if-chains run in turn, so one
        /// frame can advance twice. For example, step 5 with quest 1 current moves to 6, and the
        /// second chain then moves to 7 if the world map is open.
        /// </summary>
        private void TutorialUpdate()
        {
            if (tutorialIndex == 1)
            {
                if (currentKeyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                {
                    LoadTutorialTexture(2);
                }
            }
            else if (tutorialIndex == 4)
            {
                // Bobs the move cursor between heights 0 and 10 at 0.1 per frame, about 100 frames
                // each way.
                if (moveTutorialPositionDirection == true)
                {
                    moveTutorialPosition.Y += 0.1f;
                }
                else
                {
                    moveTutorialPosition.Y -= 0.1f;
                }
                if (moveTutorialPosition.Y > 10)
                {
                    moveTutorialPositionDirection = false;
                }
                else if (moveTutorialPosition.Y < 0)
                {
                    moveTutorialPositionDirection = true;
                }

                if (PlayerShip.getTile() == moveTutorialTile)
                {
                    LoadTutorialTexture(5);
                }
            }
            else if (tutorialIndex == 5 && Quests.currentQuest == 1)
            {
                LoadTutorialTexture(6);
            }

            if (tutorialIndex == 6)
            {
                if (PlayerShip.DrawWorldMap == true)
                {
                    LoadTutorialTexture(7);
                }
            }
            else if (tutorialIndex == 7)
            {
                if (PlayerShip.isMiniMapShowing() == true)
                {
                    // Step 18 has no texture, and LoadTutorialTexture would refuse it, so it is
                    // set directly.
                    tutorialIndex = 18;
                }
            }
            else if (tutorialIndex == 9)
            {
                // Step 9 waits until at least 10 of the first cannon type and 10 of the first
                // magic type are held.
                if (Armoury.getCount(CANNON.Cannon1) >= 10 && Alchemy.getCount(MAGIC.Magic1) >= 10)
                {
                    LoadTutorialTexture(10);
                }
            }
            else if (tutorialIndex == 11)
            {
                if (Armoury.isCannonSlotEmpty(1) == false && Alchemy.isMagicSlotEmpty(1) == false)
                {
                    LoadTutorialTexture(12);
                }
            }
            else if (tutorialIndex == 12)
            {
                if (currentKeyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                {
                    // Step 19 waits for the quest-3 trigger in GamePlayUpdate, which moves it to
                    // step 13.
                    tutorialIndex = 19;
                }
            }
            else if (tutorialIndex == 13)
            {
                if (PhantasmLib.EnemyManager.getNumberOfEneKilled() > 0)
                {
                    LoadTutorialTexture(14);
                }
            }
            else if (tutorialIndex == 14)
            {
                if (currentKeyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                {
                    LoadTutorialTexture(15);
                }
            }
            else if (tutorialIndex == 16)
            {
                if (currentKeyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                {
                    tutorialIndex = 20;
                }
            }
            else if (tutorialIndex == 17)
            {
                if (currentKeyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                {
                    tutorialIndex = 21;
                }
            }
            else if (tutorialIndex == 18)
            {
                // Near a port, within 2 tiles, step 18 drops back to 8. tutorialIndex must be
                // lowered before the call because the guard rejects any change while the current
                // step is 18.
                if (Ports.isPortClose(PlayerShip.getTile(), 2))
                {
                    tutorialIndex = 8;
                    LoadTutorialTexture(8);
                }
            }
            if (tutorialIndex == 20)
            {
                // Either inventory alone can move step 20 to 17. Both are checked, so both may
                // reload the same texture in one frame.
                if (Alchemy.has5orMore() == true && Alchemy.isAnySlotEmpty() == false)
                {
                    tutorialIndex = 17;
                    LoadTutorialTexture(17);
                }
                if (Armoury.has5orMore() == true && Armoury.isAnySlotEmpty() == false)
                {
                    tutorialIndex = 17;
                    LoadTutorialTexture(17);
                }
            }

            // Fades the tutorial overlay in up to alpha 200, one step per frame.
            if (TutorialTextureAlpha < 200)
            {
                TutorialTextureAlpha++;
            }
        }
        /// <summary>
        /// Builds a picking ray from the mouse by unprojecting the cursor at the near (0) and far
        /// (1) depths with the current View and Projection, then normalising the difference.
        /// </summary>
        private Ray CalculateCursorRay()
        {
            MouseState mStat = Mouse.GetState();
            Vector2 mousePosition = new Vector2(mStat.X, mStat.Y);
            Vector3 nearsource = new Vector3(mousePosition, 0f);
            Vector3 farsource = new Vector3(mousePosition, 1f);

            Vector3 nearPoint = GraphicsDevice.Viewport.Unproject(nearsource,
                Projection, View, Matrix.Identity);

            Vector3 farPoint = GraphicsDevice.Viewport.Unproject(farsource,
                Projection, View, Matrix.Identity);

            // Calculate the direction of this ray (the difference between 
            // the far and near points).
            Vector3 direction = farPoint - nearPoint;

            direction.Normalize();

            // Create a new ray using the nearp oint as the source.
            return new Ray(nearPoint, direction);
        }
        /// <summary>
        /// Blurs the scene behind a menu by switching bloom to preset 4. If bloom is not a
        /// component, it is created and added first, even when bloom is off in the settings.
        /// </summary>
        private void blurScreen()
        {
            if (this.Components.Contains(bloom))
            {
                bloom.Settings = BloomSettings.PresetSettings[4];
            }
            else
            {
                bloom = new BloomComponent(this);
                this.Components.Add(bloom);
                bloom.DrawOrder = 1;
                bloom.Settings = BloomSettings.PresetSettings[4];
            }
        }
        /// <summary>
        /// Restores the user's bloom preset. An index of 0 or one past the end of the presets falls
        /// back to preset 0. With bloom disabled, the component is removed and released instead.
        /// </summary>
        private void resetBloom()
        {
            if (PhantasmLib.Graphics_Settings.Bloom == true)
            {
                if (bloom != null)
                {
                    int bloomIndex = 0;
                    if (PhantasmLib.Graphics_Settings.BloomSetting > 0 && PhantasmLib.Graphics_Settings.BloomSetting < BloomSettings.PresetSettings.Length)
                    {
                        bloomIndex = PhantasmLib.Graphics_Settings.BloomSetting;
                    }
                    bloom.Settings = BloomSettings.PresetSettings[bloomIndex];
                }
            }
            else
            {
                if (this.Components.Contains(bloom))
                {
                    this.Components.Remove(bloom);
                }
                bloom = null;
            }
        }

        /// <summary>
        /// Copies the back buffer, assuming 4 bytes per pixel, into a texture and saves it as JPEG
        /// under Content/ScreenShot. It uses the first unused number, so with 0.jpg and 1.jpg
        /// present it writes 2.jpg.
        /// </summary>
        public static void Screenshot(GraphicsDevice device)
        {
            // Create a texture the size of the screen
            byte[] data = new byte[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight * 4];
            device.GetBackBufferData(data);
            Texture2D screenshot = new Texture2D(device,
                    device.PresentationParameters.BackBufferWidth,
                    device.PresentationParameters.BackBufferHeight,
                    false, device.PresentationParameters.BackBufferFormat);
            screenshot.SetData<byte>(data);

            int screenshotNo = 0;

            // Does nothing if the folder already exists.
            Directory.CreateDirectory("./Content/ScreenShot");
            string file = "./Content/ScreenShot/" + screenshotNo.ToString() + ".jpg";

            while (File.Exists(file))
            {
                screenshotNo++;
                file = "./Content/ScreenShot/" + screenshotNo.ToString() + ".jpg";
            }

            Stream stream = new FileStream(file, FileMode.Create);

            screenshot.SaveAsJpeg(stream, screenshot.Width, screenshot.Height);

            stream.Close();
            screenshot.Dispose();

        }

        #endregion

        #region "Draw"
        /// <summary>
        /// Each state draws its own screen. The world states call MainDraw, then base.Draw, which
        /// draws the components including bloom, then the HUD and menus, so the overlays are not
        /// blurred.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(PhantasmLib.Graphics_Settings.ClearColor);
            switch (gameState)
            {
                case PhantasmLib.GameStates.MAIN_MENU:
                    // The title menu clears to black and draws its items before base.Draw runs the
                    // components.
                    graphics.GraphicsDevice.Clear(Color.Black);
                    menu.Draw(true);
                    base.Draw(gameTime);
                    break;
                case PhantasmLib.GameStates.DIALOGUE:
                    base.Draw(gameTime);
                    graphics.GraphicsDevice.Clear(Color.Black);
                    Dialogue_Handler.Draw();
                    break;
                case PhantasmLib.GameStates.INTRODUCTION:
                    base.Draw(gameTime);
                    break;
                case PhantasmLib.GameStates.MENU:
                    this.MainDraw((float)gameTime.ElapsedGameTime.TotalSeconds);
                    base.Draw(gameTime);
                    DrawHUD();
                    menu.Draw(false);
                    menu.DrawCursor(false);
                    break;
                case PhantasmLib.GameStates.GAMEPLAY:
                    this.MainDraw((float)gameTime.ElapsedGameTime.TotalSeconds);
                    base.Draw(gameTime);
                    DrawHUD();
                    PlayerShip.DrawMenu();
                    PlayerShip.DrawScreen();

                    // Captured after the whole gameplay frame, HUD included, has been drawn to the
                    // back buffer.
                    if (drawScreenShot)
                    {
                        Screenshot(GraphicsDevice);
                        drawScreenShot = false;
                    }
                    break;
                case PhantasmLib.GameStates.GAME_OVER:
                    this.MainDraw((float)gameTime.ElapsedGameTime.TotalSeconds);
                    base.Draw(gameTime);
                    menu.Draw(true);
                    DrawHUD();
                    break;
                case PhantasmLib.GameStates.LEVEL_LOAD:
                    base.Draw(gameTime);
                    break;
                case PhantasmLib.GameStates.LOAD_COMPLETE:
                    GraphicsDevice.Clear(Color.Black);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTransformation2D);
                    spriteBatch.Draw(TLoadingScreen, Vector2.Zero, Color.White);
                    spriteBatch.Draw(LoadingCompletedText, LoadingTextPosition, Color.White);
                    spriteBatch.End();
                    base.Draw(gameTime);
                    break;
                case PhantasmLib.GameStates.SPLASH:
                    GraphicsDevice.Clear(Color.Black);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTransformation2D);
                    // All four colour channels share the alpha, so the splash fades from and to
                    // black.
                    spriteBatch.Draw(splashScreen, Vector2.Zero, new Color(splashAlpha, splashAlpha, splashAlpha, splashAlpha));
                    spriteBatch.DrawString(SF, Version, Vector2.Zero, Color.Green);
                    spriteBatch.End();
                    base.Draw(gameTime);
                    break;
                default:
                    base.Draw(gameTime);
                    break;
            }
        }
        /// <summary>
        /// Draws the 3D world. When bloom is present it starts capturing the scene first, and the
        /// bloom component processes it during base.Draw. The step-4 move cursor is drawn last.
        /// </summary>
        private void MainDraw(float elapsedTime)
        {
            if (this.Components.Contains(bloom))
            {
                bloom.BeginDraw();
            }

            // Clears colour and depth, because the bloom target or back buffer may still hold the
            // previous frame.
            graphics.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, PhantasmLib.Graphics_Settings.ClearColor, 1.0f, 0);

            PhantasmLib.SkyBox.Draw(View);
            PlayerShip.draw();
            Merchant_Handler.Draw();
            PhantasmLib.EnemyManager.draw();
            if (gridDisplay == true)
            {
                PhantasmLib.Grid.Draw(View, Projection);
            }

            NPC_Handler.Draw();
            levels.draw(elapsedTime, PhantasmLib.Graphics_Settings.ShaderTechnique);
            PlayerShip.DrawParticlesAndProjectiles();
            PlayerShip.drawDecals();
            PhantasmLib.EnemyManager.DrawDecals();
            PhantasmLib.EnemyManager.DrawParticlesAndProjectiles();
            Merchant_Handler.DrawDecals();
            Merchant_Handler.DrawParticles();

            Birds.Draw();

            if (tutorialIndex == 4)
            {
                DrawMoveTutorialModel(elapsedTime);
            }
        }
        /// <summary>
        /// Spins the move cursor by the elapsed seconds as radians around Y at its bobbing
        /// position. It draws at half alpha with full white lighting.
        /// </summary>
        private void DrawMoveTutorialModel(float elapsedTime)
        {
            moveTutorialRotY += elapsedTime;
            Matrix rotMatrix = Matrix.CreateRotationY(moveTutorialRotY) * Matrix.CreateTranslation(moveTutorialPosition);
            foreach (ModelMesh mesh in moveTutorialModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    effect.DirectionalLight0.SpecularColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.DirectionalLight1.SpecularColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.DirectionalLight2.SpecularColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.EmissiveColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.DiffuseColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.SpecularColor = new Vector3(1.0f,1.0f,1.0f);
                    effect.Alpha = 0.5f;

                    effect.World = rotMatrix;
                    effect.View = View;
                    effect.Projection = Projection;
                }
                mesh.Draw();
            }
        }
        /// <summary>
        /// Draws the ship HUD, then the tutorial, trophy and merchant overlays in one sprite batch
        /// using the top-right-anchored HUD transform.
        /// </summary>
        private void DrawHUD()
        {
            PlayerShip.DrawHUD();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTransformation2D_hud1);
            // Both ranges draw the same texture, so any step below 18 shows its tutorial image
            // with the current fade.
            if (tutorialIndex < 7)
            {
                spriteBatch.Draw(tutorialTexture, new Vector2(0, 0), new Color(TutorialTextureAlpha, TutorialTextureAlpha, TutorialTextureAlpha, TutorialTextureAlpha));
            }
            else if (tutorialIndex < 18)
            {
                spriteBatch.Draw(tutorialTexture, new Vector2(0, 0), new Color(TutorialTextureAlpha, TutorialTextureAlpha, TutorialTextureAlpha, TutorialTextureAlpha));
            }
            if (trophyHUDTexture != null)
            {
                float hudAlpha = TrophiesScreen.getHUDTimer();
                spriteBatch.Draw(trophyHUDTexture, new Vector2(640, 360), new Color(hudAlpha, hudAlpha, hudAlpha, hudAlpha));
            }
            Merchant_Handler.DrawHUD(spriteBatch, SF);
            spriteBatch.End();
        }
        /// <summary>
        /// Loading-screen loop. It draws one frame straight away on the first run, then one about
        /// every 33 ms until WaitOne sees the exit event signalled.
        /// </summary>
        private void BackgroundWorkerThread()
        {
            long lastTime = Stopwatch.GetTimestamp();
            if (BackGroundThreadFirstTimeRun == true)
            {
                GameTime gameTime = GetGameTime(ref lastTime);
                DrawLoadAnimation(gameTime);
                BackGroundThreadFirstTimeRun = false;
            }
            while (backgroundThreadExit.WaitOne(33) == false)//30 frames a second
            {
                GameTime gameTime = GetGameTime(ref lastTime);
                DrawLoadAnimation(gameTime);
            }
        }
        /// <summary>
        /// Converts Stopwatch ticks to TimeSpan ticks. For example, with a 10 MHz Stopwatch,
        /// 330,000 elapsed ticks give 330,000 * 10,000,000 / 10,000,000 = 330,000 TimeSpan ticks,
        /// which is 33 ms. The total adds only this interval to loadStartTime.
        /// </summary>
        private GameTime GetGameTime(ref long lastTime)
        {
            long currentTime = Stopwatch.GetTimestamp();
            long elapsedTimeTicks = currentTime - lastTime;
            lastTime = currentTime;

            // Multiplying before dividing keeps precision for short intervals.
            TimeSpan elapsedTime = TimeSpan.FromTicks(elapsedTimeTicks * TimeSpan.TicksPerSecond / Stopwatch.Frequency);

            return new GameTime(loadStartTime.TotalGameTime + elapsedTime, elapsedTime);
        }
        /// <summary>
        /// Draws one loading frame directly to the device and presents it, outside the normal Draw
        /// path. If drawing throws, the device is disposed, and later calls return at the disposed
        /// check.
        /// </summary>
        private void DrawLoadAnimation(GameTime gameTime)
        {
            if (GraphicsDevice == null || GraphicsDevice.IsDisposed)
            {
                return;
            }

            try
            {
                // Clear to black, in case the loading screen doesn't
                // cover the whole display.
                GraphicsDevice.Clear(Color.Black);

                // Look up how long it is since the current screen started loading.
                float time = (float)loadAnimationTimer.TotalSeconds;

                // Update the loading screen animation timer.
                loadAnimationTimer += gameTime.ElapsedGameTime;
                // Wrapping after 0.1 s keeps the ship's rotation angle between 0 and about 0.13
                // radians.
                if (loadAnimationTimer > TimeSpan.FromSeconds(0.1))
                {
                    loadAnimationTimer = TimeSpan.Zero;
                }

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTransformation2D);
                spriteBatch.Draw(TLoadingScreen, Vector2.Zero, Color.White);
                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, globalTransformation2D);
                spriteBatch.Draw(LoadingText, LoadingTextPosition, Color.White);
                // The origin is the sprite's centre, and the position adds half its size, so the
                // ship turns in place in its corner.
                spriteBatch.Draw(LoadingShip, CompasPosition + new Vector2(LoadingShip.Width / 2, LoadingShip.Height / 2), null, Color.White, time, new Vector2(LoadingShip.Width / 2, LoadingShip.Height / 2), 1.0f, SpriteEffects.None, 1.0f);
                spriteBatch.DrawString(SF, CurrentLoading, Vector2.Zero, Color.White);
                spriteBatch.End();
                // Present is called here because this frame is drawn outside the game's Draw.
                GraphicsDevice.Present();
            }
            catch
            {
                GraphicsDevice.Dispose();
            }
        }
        #endregion
    }
}
