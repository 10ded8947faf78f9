/*
 * Runs the player's ship. One static class holds the ship robot, the camera angles, the HUD
 * layout, shop and upgrade flags, and gold and XP, and turns mouse and keyboard input into
 * movement, cannon fire, docking and screen toggles. StaticInit loads device resources once.
 * Either LevelInit (a fresh game, or a game read from a save reader) or ChangeLevel then builds
 * the per-level state, and Save writes fields in exactly the order the reading LevelInit consumes
 * them. Each frame, handleInput reads input and returns a code for camera and menu changes; Update
 * advances the SHIPSTATUS state machine and applies projectile damage, cannon and magic effects,
 * drops, stealing and trophies; the draw methods render the ship, decals, floating text, HUD,
 * minimap and any open screen. While docked, handleInput does nothing and stateManager drives the
 * port Menu_Manager, applying trades and upgrades to the shared gold and XP fields.
 */
namespace A_Dalrilin_Game
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using PhantasmLib;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    internal static class PlayerShip
    {
        /// <summary>
        /// Set once in StaticInit. Used to unproject the mouse ray and to set the decal render
        /// states, so every method that touches either needs StaticInit to have run.
        /// </summary>
        private static GraphicsDevice DEVICE;
        /// <summary>
        /// Current step of the ship state machine. stateManager reads it at the start of every
        /// Update, the input and launch methods write it, and Update returns it to the caller.
        /// </summary>
        private static SHIPSTATUS status = SHIPSTATUS.IDLE;
        private static Robot player;
        /// <summary>
        /// Passed both to the Robot constructor and as the world argument of the cannon sound in
        /// LaunchAttack.
        /// </summary>
        private static int WorldID = 0;
        /// <summary>
        /// Replaced with the ship position at level init and on every non-docked handleInput, so
        /// the initial value only matters before the first of those calls.
        /// </summary>
        public static Vector3 LookAt = new Vector3(1000f, 0f, 1000f);
        /// <summary>
        /// CameraZoom only accepts values strictly between 15 and 20; the level init methods and
        /// SetTile put it back to exactly 15.
        /// </summary>
        public static float CamZoom = 15f;
        /// <summary>
        /// Yaw change in radians gathered during the frame from the arrow keys and middle-drag.
        /// Update subtracts it from camDir and then zeroes it, so it never builds up across frames.
        /// </summary>
        public static float CamYaw = 0f;
        /// <summary>
        /// Accumulated camera direction in radians. DrawHUD also uses it as the rotation of the
        /// minimap pointer.
        /// </summary>
        public static float camDir = 0f;
        /// <summary>
        /// Stored by Update. The picking ray in CalculateCursorRay and every 3D draw here use
        /// whatever view the latest Update passed in.
        /// </summary>
        private static Matrix VIEW;
        private static Matrix PROJECTION;
        private static KeyboardState currentKeyboardState;
        private static KeyboardState oldKeyboardState;
        private static MouseState currentMouseState;
        private static MouseState oldMouseState;
        private static Model cursor;
        private static Texture2D cursorTexture;
        private static Ray mouseRay;
        private static Microsoft.Xna.Framework.Vector3 mousePosition;
        /// <summary>
        /// -1 until the mouse ray first lands on a tile. When the ray misses the grid,
        /// calculatePath leaves the last hovered tile in place.
        /// </summary>
        private static int mouseOverTileID = -1;
        /// <summary>
        /// Tile the current shot aims at, with -1 meaning no target yet. setStatus2LaunchCannon
        /// chooses it and calculateOrientation and LaunchAttack read it.
        /// </summary>
        private static int TargetTile = -1;
        /// <summary>
        /// World position of the shot target. It is passed to player_Update every frame.
        /// </summary>
        private static Microsoft.Xna.Framework.Vector3 TargetPostion = Microsoft.Xna.Framework.Vector3.Zero;
        /// <summary>
        /// Side of the ship the target lies on, set by calculateOrientation. It selects the attack
        /// animation suffix, and once the last repeat shot ends it decides whether the ship goes
        /// back to moving.
        /// </summary>
        private static ORIENTATION orientation = ORIENTATION.NONE;
        /// <summary>
        /// Where the move decal is drawn: the clicked tile's centre, raised 2.5 units.
        /// </summary>
        private static Microsoft.Xna.Framework.Vector3 DecalPositions = Microsoft.Xna.Framework.Vector3.Zero;
        private static Model DecalPlane;
        private static Texture2D DecalTexture;
        private static BlendState decalBlendState;
        private static RasterizerState decalRasterState;
        /// <summary>
        /// Distance along the ray to the last ground hit. getMousePosition reuses it when the ray
        /// misses the plane, so the cursor stays at its last depth.
        /// </summary>
        private static float distance = 0f;
        private static Menu_Manager menu;
        private static Texture2D HUDBG_CannonSlots;
        private static Texture2D HUDBG_DividingBar;
        private static Texture2D HUDBG_AmmoSlots;
        private static Texture2D HUDBG_Scroll;
        private static Texture2D HUDBG_ButtonsSlots;
        private static Texture2D hud_cannonText;
        private static Texture2D hud_magicText;
        private static Texture2D hud_menuText;
        /// <summary>
        /// Cannon number taken from Armoury, with 0 meaning none equipped. DoCannonUpdation reloads
        /// it from Armoury every Update.
        /// </summary>
        private static uint CurrentCannon = 0;
        /// <summary>
        /// Holds the cannon to restore when MAGIC.Magic7 stops forcing the cannon_17 projectile.
        /// Save and the reading LevelInit also carry it.
        /// </summary>
        private static uint oldCannon = 0;
        public static int GoldCoins = 2000;
        public static int XP = 0;
        /// <summary>
        /// Positions in the 1280-wide HUD space. global2DTransformationHUD maps them to the screen
        /// when DrawHUD draws them.
        /// </summary>
        private static Vector2 HUD_goldDrawPos = new Vector2(545f, 680f);
        private static Vector2 HUD_XPDrawPos = new Vector2(715f, 680f);
        private static Texture2D hudBtn_quest;
        private static Texture2D hudBtn_save;
        private static Texture2D hudBtn_magic;
        private static Texture2D hudBtn_Inventory;
        private static Texture2D hudBtn_trophy;
        private static Texture2D hudBtn_map;
        private static Texture2D hudBtn_weapons;
        private static Texture2D hudbtn_menu;
        /// <summary>
        /// The hudRec_ rectangles are in screen pixels. CalculateHUDBBRecs builds each one by
        /// passing a HUD-space rectangle through a global 2D transform, so they can be tested
        /// directly against the raw mouse position.
        /// </summary>
        private static Rectangle hudRec_quest;
        private static Rectangle hudRec_save;
        private static Rectangle hudRec_magic;
        private static Rectangle hudRec_Inventory;
        private static Rectangle hudRec_trophy;
        private static Rectangle hudRec_map;
        private static Rectangle hudRec_weapons;
        private static Rectangle hudRec_menu;
        private static Rectangle hudRec_Magic1;
        private static Rectangle hudRec_Magic2;
        private static Rectangle hudRec_Magic3;
        private static Rectangle hudRec_Magic4;
        private static Rectangle hudRec_Cannon1;
        private static Rectangle hudRec_Cannon2;
        private static Rectangle hudRec_Cannon3;
        private static Rectangle hudRec_Cannon4;
        /// <summary>
        /// The whole lower HUD band. checkIfCursorOnHUD treats any point inside it as being on the
        /// HUD.
        /// </summary>
        private static Rectangle hudRec;
        /// <summary>
        /// Draw flags for the full-screen panels. HUDButtonsCollision clears the others whenever it
        /// opens one, so at most one is open after a click.
        /// </summary>
        private static bool DrawInventory = false;
        private static bool DrawArmoury = false;
        private static bool DrawAlchemy = false;
        public static bool DrawWorldMap = false;
        private static bool DrawQuestJournal = false;
        private static bool DrawSaveScreen = false;
        private static bool DrawTrophyScreen = false;
        /// <summary>
        /// True while the mouse is over the HUD, the minimap button or an open screen. It blocks
        /// world clicks in handleInput and selects the 2D cursor in DrawHUD.
        /// </summary>
        private static bool DrawCursor = false;
        /// <summary>
        /// Set while MAGIC.Magic10 is active. getPositionWithCheck then reports a random nearby
        /// tile position instead of the ship's own.
        /// </summary>
        private static bool sendWrongPosition = false;
        /// <summary>
        /// Set while MAGIC.Magic11 is active. setHealth ignores all changes while it is true.
        /// </summary>
        private static bool Invulnerable = false;
        /// <summary>
        /// Set while MAGIC.Magic12 is active. setHealth flips the sign of incoming changes while it
        /// is true.
        /// </summary>
        private static bool negateWhenHit = false;
        private static float elapsedTime = 0f;
        private static bool defenceUpgrade = false;
        private static bool AdditionHPMagic = false;
        private static bool AdditionHPUpgrade = false;
        /// <summary>
        /// Empty string means the current shot has not yet played its sound or spent its ammo.
        /// LaunchAttack fills it on the first frame of a shot, and setStatus2LaunchCannon clears it
        /// when it picks a new target.
        /// </summary>
        private static string playedSound = "";
        private static Texture2D selection;
        private static shipPickUp pickUps;
        public static bool Zone2Unlocked = false;
        public static bool Zone3Unlocked = false;
        public static bool Zone4Unlocked = false;
        /// <summary>
        /// Number of extra shots still to fire. Update fires one more each time the firing
        /// animation ends while this is above zero.
        /// </summary>
        private static int CannonRepeatCount = 0;
        /// <summary>
        /// Tile list that cannon 10 fires through. While it is non-null, setStatus2LaunchCannon
        /// takes its targets from here instead of from the mouse.
        /// </summary>
        private static int[] eneInRange = null;
        /// <summary>
        /// Next index into eneInRange. setStatus2LaunchCannon resets it to -1 once it walks past
        /// the end.
        /// </summary>
        private static int currEnemyInRange = -1;
        private static Vector2 MinimapPosition;
        private static Texture2D Minimap;
        private static Texture2D MinimapButton;
        private static Vector2 MinimapButtonPos;
        private static Texture2D MinimapPointer;
        private static Rectangle hudRec_Minimap;
        /// <summary>
        /// Positions of the first and last grid tiles. They fix the world range that the minimap
        /// image covers.
        /// </summary>
        private static Vector3 levelMinPosition;
        private static Vector3 levelMaxPosition;
        /// <summary>
        /// World extents along X and Z. DrawHUD divides by these to turn the ship position into a
        /// fraction of the minimap.
        /// </summary>
        private static float xValue;
        private static float zValue;
        private static Rectangle levelRec;
        private static SpriteBatch spriteBatch;
        private static SpriteFont spriteFont;
        /// <summary>
        /// The first transform places the main HUD; the second places the minimap button and image.
        /// </summary>
        private static Matrix global2DTransformationHUD;
        private static Matrix global2DTransformationHUD1;
        /// <summary>
        /// Gold stealing runs while this is true. Only LevelID 4 turns it on, and MAGIC.Magic8
        /// suspends it.
        /// </summary>
        private static bool doStealing = false;
        /// <summary>
        /// Remembers that the level allows stealing, so that MAGIC.Magic8 can turn doStealing off
        /// and back on only where stealing applies.
        /// </summary>
        private static bool potDoStealing = false;
        private static bool drawRandomDialogue = false;
        /// <summary>
        /// Number of DrawScreen calls left for the random dialogue. stateManager sets it to 500.
        /// </summary>
        private static int drawRandomDialogueCounter = 0;
        /// <summary>
        /// Projectile array indices for cannons 6, 13, 14 and 11, looked up once in StaticInit.
        /// DoCannonUpdation passes them to CheckProjectileCollided.
        /// </summary>
        private static int Cannon6AHIndex;
        private static int Cannon13AHIndex;
        private static int Cannon14AHIndex;
        private static int Cannon11AHIndex;
        /// <summary>
        /// Time gathered since the last stealing round, in the same units as the elapsed time
        /// passed to Update.
        /// </summary>
        private static float stealingTimer = 0f;
        /// <summary>
        /// Tooltip text for the hovered cannon or magic slot. checkIfCursorOnHUD clears it every
        /// frame and DrawHUD prints it.
        /// </summary>
        private static string HUDString = "";
        private static int[] enemiesinRange = null;
        /// <summary>
        /// Separate from DrawCursor; it is only used by DrawMenu.
        /// </summary>
        private static bool drawCursor = true;
        /// <summary>
        /// Current health recorded at undocking when enemies exist, with -1 meaning no record.
        /// setStatusDocking compares against it to award trophy 8.
        /// </summary>
        private static float healthWhileUndocking = -1f;
        /// <summary>
        /// Time since the last ten-kill event. It starts at 120 so the first such event cannot
        /// satisfy the under-120 test in Update.
        /// </summary>
        private static float trophy3Timer = 120;
        private static int trophy3NumberKilled = 0;

        // My Code....
        // Unlocks...
        public static bool turquoiseUnlocked = false;
        public static bool muskUnlocked = false;
        public static bool porcelinUnlocked = false;
        public static bool ivoryUnlocked = false;
        public static bool cannon15Unlocked = false;
        public static bool ammo16Unlocked = false;
        /// <summary>
        /// Brightness of the unlock banner. Update lowers it by half the elapsed time each frame
        /// and clears the texture once it reaches zero.
        /// </summary>
        public static float unlockNotificationTimer = 0;
        public static Texture2D unlockNotificationTexture = null;
        private static Texture2D sideQuestIcon;
        
        #region My Stuff
        private static BasicEffect basicEffect;        
        /// <summary>
        /// Floating text above the ship, with null meaning nothing to show. setMessage sets it and
        /// DrawMessage clears it once it has risen high enough.
        /// </summary>
        private static string message = null;
        private static Vector2 textOrigin;
        private static Vector3 textPosition;
        private static Color MessageColor;
        #endregion

        /// <summary>
        /// One-time setup of device-bound resources. LoadHUDTextures and the MinimapButton load
        /// must come before CalculateHUDBBRecs at the end, because it reads those textures' sizes.
        /// StaticInit must also run before either LevelInit, which reads MinimapButton.Height.
        /// </summary>
        public static void StaticInit(GraphicsDevice Device, ContentManager Content, ref Matrix Projection, ref Matrix global2DTransHUD, ref Matrix global2DTransHUD1)
        {
            DEVICE = Device;            
            // Matrix is a struct, so these are copies. Later changes to the caller's matrices are
            // only seen after setProjection or setGlobal2DTransformations runs.
            PROJECTION = Projection;
            global2DTransformationHUD = global2DTransHUD;
            global2DTransformationHUD1 = global2DTransHUD1;

            spriteBatch = new SpriteBatch(DEVICE);
            spriteFont = Content.Load<SpriteFont>(@".\Font\Menu");

            cursor = Content.Load<Model>(".\\Cursor\\Cursor_Default");
            cursorTexture = Content.Load<Texture2D>(".\\Cursor\\Cursor_Default_d");


            LoadHUDTextures(ref global2DTransformationHUD);

            currentKeyboardState = Keyboard.GetState();
            oldKeyboardState = Keyboard.GetState();
            // Both the old and current states start from the same reading, so the first
            // handleInput sees no press edges and takes no clicks or key taps left over from
            // before.
            currentMouseState = oldMouseState = Mouse.GetState();
            menu = null;
            selection = Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\selection.xnb");

            DecalPlane = Content.Load<Model>(".\\Decals\\slm_Move");
            DecalTexture = Asset_Handler.getTextureFromFilePath(".\\Content\\Decals\\DecalClick.xnb");
            decalBlendState = new BlendState();
            decalRasterState = new RasterizerState();
            decalBlendState.AlphaSourceBlend = Blend.SourceAlpha;
            decalBlendState.AlphaDestinationBlend = Blend.SourceColor;
            decalBlendState = BlendState.AlphaBlend;
            // Culling is off so the flat decal plane shows no matter which way its triangles wind.
            decalRasterState.CullMode = CullMode.None;

            MinimapButton = Content.Load<Texture2D>(".\\HUD\\minimaps\\button");
            MinimapPointer = Content.Load<Texture2D>(".\\HUD\\dot");

            // Puts the button flush with the right edge at the top. CalculateHUDBBRecs builds
            // hudRec_Minimap from this position, so it has to be set before that call.
            MinimapButtonPos = new Vector2(Graphics_Settings.DefaultscreenWidth - MinimapButton.Width, 0);
            // Audio management.....
            playedSound = "";

            Zone2Unlocked = false;
            Zone3Unlocked = false;
            Zone4Unlocked = false;
            
            // These indices let DoCannonUpdation ask the robot whether a projectile of that
            // particular cannon hit something.
            Cannon6AHIndex = Asset_Handler.getProjectileArrayIndex("cannon_6");
            Cannon13AHIndex = Asset_Handler.getProjectileArrayIndex("cannon_13");
            Cannon14AHIndex = Asset_Handler.getProjectileArrayIndex("cannon_14");
            Cannon11AHIndex = Asset_Handler.getProjectileArrayIndex("cannon_11");
            CalculateHUDBBRecs();

            #region My Stuff
            // Used as the sprite effect in DrawMessage, so SpriteBatch text can be placed in 3D
            // space with the game's view and projection.
            basicEffect = new BasicEffect(DEVICE);
            basicEffect.TextureEnabled = true;
            
            sideQuestIcon = Content.Load<Texture2D>(@".\HUD\sidequest");
            #endregion            
        }

        /// <summary>
        /// Only stores the matrices. The hit rectangles keep their old values until
        /// CalculateHUDBBRecs runs again, which setProjection does.
        /// </summary>
        public static void setGlobal2DTransformations(ref Matrix global2DTransHUD, ref Matrix global2DTransHUD1)
        {
            global2DTransformationHUD = global2DTransHUD;
            global2DTransformationHUD1 = global2DTransHUD1;
        }

        /// <summary>
        /// Stores the projection and rebuilds every HUD hit rectangle, so mouse tests stay in line
        /// with the drawn HUD after a resolution change.
        /// </summary>
        public static void setProjection(ref Matrix projection)
        {
            PROJECTION = projection;
            CalculateHUDBBRecs();
        }
        
        /// <summary>
        /// Starts a new game. It builds the ship robot, resets the camera, gold (2000), XP (0),
        /// upgrades, unlocks and timers, re-initialises Inventory, Armoury and Alchemy, and sets up
        /// the level 1 minimap.
        /// </summary>
        public static void LevelInit()
        {
            // The ship starts on tile 2030, which is passed both as the start tile and as the last
            // constructor argument.
            player = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), 2030, null, EnemyLookATType.PLAYER_SHIP, WorldID, 2030);
            status = SHIPSTATUS.IDLE;
            LookAt = player.getPosition();
            pickUps = new shipPickUp();

            CamZoom = 15f;
            Camera.setOffset(new Vector3(0, 5, 12));
            
            // The same camera start as SetTile and the reading LevelInit. The first Update
            // subtracts CamYaw from camDir: -90° - 180° = -270°, and then CamYaw goes back to 0.
            CamYaw = MathHelper.ToRadians(180);
            camDir = MathHelper.ToRadians(-90);

            CurrentCannon = 0;
            oldCannon = 0;
            
            GoldCoins = 2000;
            XP = 0;
            
            Inventory.Initialize();
            Armoury.Initialize();
            Alchemy.Initialize();
            // Starter ammo. The amount BuyItem returns is discarded, so the 2000 gold set above is
            // not reduced.
            Armoury.BuyItem(CANNON.Cannon1, 50);
            DrawInventory = false;
            DrawArmoury = false;
            DrawAlchemy = false;
            DrawWorldMap = false;
            DrawCursor = false;
            DrawQuestJournal = false;
            DrawSaveScreen = false;
            DrawTrophyScreen = false;
            sendWrongPosition = false;
            Invulnerable = false;
            negateWhenHit = false;
            elapsedTime = 0;

            // A fresh game always loads the minimaps1 image, whatever level the Grid holds.
            Minimap = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\minimaps\minimaps1.xnb");
            MinimapPosition = new Vector2(Graphics_Settings.DefaultscreenWidth - Minimap.Width, MinimapButton.Height);
            // The first and last tiles bound the level. xValue and zValue are the world spans that
            // DrawHUD scales the minimap dot by.
            levelMinPosition = Grid.getTilePosition(0);
            levelMaxPosition = Grid.getTilePosition(Grid.getNumberTiles() - 1);
            xValue = levelMaxPosition.X - levelMinPosition.X;
            zValue = levelMaxPosition.Z - levelMinPosition.Z;
            // levelRec is the minimap's screen rectangle. It starts MinimapButton.Height below the
            // top, which makes isMiniMapShowing true at the start.
            levelRec = new Rectangle((int)MinimapPosition.X, (int)MinimapPosition.Y, Minimap.Width, Minimap.Height);

            playedSound = "";            
            defenceUpgrade = false;
            AdditionHPMagic = false;
            AdditionHPUpgrade = false;
            drawRandomDialogue = false;
            drawRandomDialogueCounter = 0;
            Zone2Unlocked = false;
            Zone3Unlocked = false;
            Zone4Unlocked = false;
            turquoiseUnlocked =false;
            muskUnlocked =false;
            porcelinUnlocked = false;
            ivoryUnlocked = false;
            cannon15Unlocked = false;
            ammo16Unlocked =false;
            unlockNotificationTimer = 0;
            unlockNotificationTexture = null;
            potDoStealing = false;
            doStealing = false;
            enemiesinRange = null;
            stealingTimer = 0;
            HUDString = "";
            healthWhileUndocking = -1;
            trophy3Timer = 120;
            trophy3NumberKilled = 0;
        }

        /// <summary>
        /// Restores a saved game. Each ReadLine has to match the line Save wrote at the same
        /// position. Int32.Parse and float.Parse throw if a line is malformed, and throw on the
        /// null that ReadLine returns at end of stream.
        /// </summary>
        public static void LevelInit(uint LevelID, ref StreamReader reader)
        {
            int definitionIndex = Robot_Handler.LoadLevelRobot("slam_01playership");
            int startTile = Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            player = new Robot(definitionIndex, startTile, null, EnemyLookATType.PLAYER_SHIP, WorldID, startTile);
            status = SHIPSTATUS.IDLE;
            // Current health is read here but applied only after setHealth below, so the maximum
            // is in place before the current value is set.
            float currentHealth = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            LookAt = player.getPosition();
            pickUps = new shipPickUp();

            CamZoom = 15f;
            Camera.setOffset(new Vector3(0, 5, 12));
            
            CamYaw = MathHelper.ToRadians(180);
            camDir = MathHelper.ToRadians(-90);

            CurrentCannon = UInt32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            // The projectile is looked up by name. For example, CurrentCannon 3 gives "cannon_3"
            // and 0 gives "cannon_0".
            player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
            oldCannon = UInt32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

            GoldCoins = Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            XP = Int32.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            
            // Save wrote getHealth() minus 100 on this line, and that stored value is what goes to
            // setHealth.
            float health = float.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            player.setHealth(health);
            player.setCurrentHealth(currentHealth);
            
            AdditionHPUpgrade = Boolean.Parse(reader.ReadLine());
            defenceUpgrade = Boolean.Parse(reader.ReadLine());
            // Save writes whether the speed upgrade is set, and here it is rebuilt by applying the
            // same 0.5 that the shop's Speed purchase applies.
            if (Boolean.Parse(reader.ReadLine()) == true)
            {
                player.setAdditionSpeed_Upgrade(0.5f);
            }
             
            Zone2Unlocked = Boolean.Parse(reader.ReadLine());
            Zone3Unlocked = Boolean.Parse(reader.ReadLine());
            Zone4Unlocked = Boolean.Parse(reader.ReadLine());

            //Unlocks...
            turquoiseUnlocked = Boolean.Parse(reader.ReadLine());
            muskUnlocked = Boolean.Parse(reader.ReadLine());
            porcelinUnlocked = Boolean.Parse(reader.ReadLine());
            ivoryUnlocked = Boolean.Parse(reader.ReadLine());
            cannon15Unlocked = Boolean.Parse(reader.ReadLine());
            ammo16Unlocked = Boolean.Parse(reader.ReadLine());
            unlockNotificationTimer = 0;
            unlockNotificationTexture = null;

            AdditionHPMagic = false;

            // The reader goes on into Alchemy, Armoury and Inventory data, in that order. Save
            // writes none of these, so whatever writes the file has to put them after Save's lines
            // in that same order.
            Alchemy.Initialize(ref reader);
            Armoury.Initialize(ref reader);
            Inventory.Initialize(ref reader);
            DrawInventory = false;
            DrawArmoury = false;
            DrawAlchemy = false;
            DrawWorldMap = false;
            DrawCursor = false;
            DrawQuestJournal = false;
            DrawSaveScreen = false;
            DrawTrophyScreen = false;
            sendWrongPosition = false;
            Invulnerable = false;
            negateWhenHit = false;
            elapsedTime = 0;

            // The minimap image is chosen by level number; for example, LevelID 3 loads
            // minimaps3.xnb.
            Minimap = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\minimaps\minimaps" + LevelID + ".xnb");
            MinimapPosition = new Vector2(Graphics_Settings.DefaultscreenWidth - Minimap.Width, MinimapButton.Height);
            levelMinPosition = Grid.getTilePosition(0);
            levelMaxPosition = Grid.getTilePosition(Grid.getNumberTiles() - 1);
            xValue = levelMaxPosition.X - levelMinPosition.X;
            zValue = levelMaxPosition.Z - levelMinPosition.Z;
            levelRec = new Rectangle((int)MinimapPosition.X, (int)MinimapPosition.Y, Minimap.Width, Minimap.Height);
            
            playedSound = "";
            drawRandomDialogue = false;
            drawRandomDialogueCounter = 0;
            enemiesinRange = null;
            // Only level 4 turns stealing on, and potDoStealing records that so MAGIC.Magic8 can
            // suspend and resume it.
            if (LevelID == 4)
            {
                doStealing = true;
                potDoStealing = true;
                stealingTimer = 0;
            }
            else
            {
                doStealing = false;
                potDoStealing = false;
                stealingTimer = 0;
            }
            HUDString = "";
            healthWhileUndocking = -1;
            trophy3Timer = 120;
            trophy3NumberKilled = 0;
        }

        /// <summary>
        /// Moves to another level and keeps gold, XP, health, upgrades and items. It puts the ship
        /// on tile 2030 through SetTile, reloads the minimap for LevelID and starts new pickups.
        /// The Grid must already hold the new level, because the minimap bounds are read from it.
        /// </summary>
        public static void ChangeLevel(uint LevelID)
        {
            SetTile(2030);
            Minimap = Asset_Handler.getTextureFromFilePath(@".\Content\HUD\minimaps\minimaps" + LevelID + ".xnb");
            MinimapPosition = new Vector2(Graphics_Settings.DefaultscreenWidth - Minimap.Width, MinimapButton.Height);
            levelMinPosition = Grid.getTilePosition(0);
            levelMaxPosition = Grid.getTilePosition(Grid.getNumberTiles() - 1);
            xValue = levelMaxPosition.X - levelMinPosition.X;
            zValue = levelMaxPosition.Z - levelMinPosition.Z;
            levelRec = new Rectangle((int)MinimapPosition.X, (int)MinimapPosition.Y, Minimap.Width, Minimap.Height);

            pickUps = new shipPickUp();

            playedSound = "";
            drawRandomDialogue = false;
            drawRandomDialogueCounter = 0;
            enemiesinRange = null;
            if (LevelID == 4)
            {
                doStealing = true;
                potDoStealing = true;
                stealingTimer = 0;
            }
            else
            {
                doStealing = false;
                potDoStealing = false;
                stealingTimer = 0;
            }
            HUDString = "";           
        }

        /// <summary>
        /// Writes the ship's saved state, one value per line, in the order the reading LevelInit
        /// parses them. Health values use the invariant culture so they parse the same under any
        /// locale.
        /// </summary>
        public static void Save(ref StreamWriter writer)
        {
            writer.WriteLine(player.getTile());
            writer.WriteLine(player.getCurrentHealth().ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(CurrentCannon);
            writer.WriteLine(oldCannon);
            writer.WriteLine(GoldCoins);
            writer.WriteLine(XP);
            // Stored as the amount above 100, and LevelInit passes it back through setHealth.
            writer.WriteLine((player.getHealth() - 100f).ToString(CultureInfo.InvariantCulture));
            // Booleans are written as "True" or "False", which is what Boolean.Parse in LevelInit
            // reads.
            writer.WriteLine(AdditionHPUpgrade);            
            writer.WriteLine(defenceUpgrade);
            writer.WriteLine(player.getAddiTionalSpeed_upgradeSet());
            writer.WriteLine(Zone2Unlocked);
            writer.WriteLine(Zone3Unlocked);
            writer.WriteLine(Zone4Unlocked);

            //Unlocks...
            writer.WriteLine(turquoiseUnlocked);
            writer.WriteLine(muskUnlocked);
            writer.WriteLine(porcelinUnlocked);
            writer.WriteLine(ivoryUnlocked);
            writer.WriteLine(cannon15Unlocked);
            writer.WriteLine(ammo16Unlocked);

        }

        /// <summary>
        /// Puts the ship on the given tile, resets the camera to its start angles and zoom, and
        /// closes every screen.
        /// </summary>
        public static void SetTile(int tile)
        {
            CamZoom = 15f;
            Camera.setOffset(new Vector3(0, 5, 12));
            
            CamYaw = MathHelper.ToRadians(180);
            camDir = MathHelper.ToRadians(-90);            

            player.setTile(tile);

            DrawInventory = false;
            DrawArmoury = false;
            DrawAlchemy = false;
            DrawWorldMap = false;
            DrawCursor = false;
            DrawQuestJournal = false;
            DrawSaveScreen = false;
            DrawTrophyScreen = false;
        }

        /// <summary>
        /// Loads every HUD background, label and button texture from .xnb files under Content\HUD.
        /// DrawHUD draws them, and CalculateHUDBBRecs reads the button sizes.
        /// </summary>
        private static void LoadHUDTextures(ref Matrix global2DTransformationHUD)
        {
            string HUDPath = @".\Content\HUD";
            HUDBG_CannonSlots = Asset_Handler.getTextureFromFilePath(HUDPath + "\\hud_bg1\\cannon slot.xnb");
            HUDBG_DividingBar = Asset_Handler.getTextureFromFilePath(HUDPath + "\\hud_bg1\\bar.xnb");
            HUDBG_AmmoSlots = Asset_Handler.getTextureFromFilePath(HUDPath + "\\hud_bg1\\magic slot.xnb");
            HUDBG_Scroll = Asset_Handler.getTextureFromFilePath(HUDPath + "\\hud_bg1\\scroll.xnb");
            HUDBG_ButtonsSlots = Asset_Handler.getTextureFromFilePath(HUDPath + "\\hud_bg1\\menu slot.xnb");
            hud_cannonText = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\cannon_text.xnb");
            hud_magicText = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\magic_text.xnb");
            hud_menuText = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\menu_text.xnb");
            hudBtn_quest = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_quest.xnb");
            hudBtn_save = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_save.xnb");
            hudBtn_magic = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_magic.xnb");
            hudBtn_Inventory = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_inventory.xnb");
            hudBtn_trophy = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_trophy.xnb");
            hudBtn_map = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_map.xnb");
            hudBtn_weapons = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_weapon.xnb");            
            hudbtn_menu = Asset_Handler.getTextureFromFilePath(HUDPath + "\\buttons\\btn_menu.xnb");
        }

        /// <summary>
        /// Builds the screen-space hit rectangles from fixed positions in the 1280×720 HUD space.
        /// Buttons sit 52 apart starting at X 859, and cannon and magic slots sit 56 apart,
        /// matching where DrawHUD puts them. For example, under a uniform 0.5 scale the weapons
        /// button at (859,657) is tested at (429,328) on screen.
        /// </summary>
        private static void CalculateHUDBBRecs()
        {
            //Buttons....            
            hudRec_weapons = CalculateBoundingRectangle(new Rectangle(859, 657, hudBtn_weapons.Width, hudBtn_weapons.Height), ref global2DTransformationHUD);
            hudRec_magic = CalculateBoundingRectangle(new Rectangle(911, 657, hudBtn_magic.Width, hudBtn_magic.Height), ref global2DTransformationHUD);
            hudRec_quest = CalculateBoundingRectangle(new Rectangle(963, 657, hudBtn_quest.Width, hudBtn_quest.Height), ref global2DTransformationHUD);
            hudRec_Inventory = CalculateBoundingRectangle(new Rectangle(1015, 657, hudBtn_Inventory.Width, hudBtn_Inventory.Height), ref global2DTransformationHUD);
            hudRec_map = CalculateBoundingRectangle(new Rectangle(1067, 657, hudBtn_map.Width, hudBtn_map.Height), ref global2DTransformationHUD);
            hudRec_save = CalculateBoundingRectangle(new Rectangle(1119, 657, hudBtn_save.Width, hudBtn_save.Height), ref global2DTransformationHUD);
            hudRec_trophy = CalculateBoundingRectangle(new Rectangle(1171, 657, hudBtn_trophy.Width, hudBtn_trophy.Height), ref global2DTransformationHUD);
            hudRec_menu = CalculateBoundingRectangle(new Rectangle(1223, 657, hudbtn_menu.Width, hudbtn_menu.Height), ref global2DTransformationHUD);

            hudRec_Cannon1 = CalculateBoundingRectangle(new Rectangle(1, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Cannon2 = CalculateBoundingRectangle(new Rectangle(57, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Cannon3 = CalculateBoundingRectangle(new Rectangle(113, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Cannon4 = CalculateBoundingRectangle(new Rectangle(169, 650, 50, 50), ref global2DTransformationHUD);

            hudRec_Magic1 = CalculateBoundingRectangle(new Rectangle(245, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Magic2 = CalculateBoundingRectangle(new Rectangle(301, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Magic3 = CalculateBoundingRectangle(new Rectangle(357, 650, 50, 50), ref global2DTransformationHUD);
            hudRec_Magic4 = CalculateBoundingRectangle(new Rectangle(413, 650, 50, 50), ref global2DTransformationHUD);

            // Starts at HUD Y 600 and covers every HUD element below it.
            hudRec = CalculateBoundingRectangle(new Rectangle(0, 600, 1280, 720), ref global2DTransformationHUD);
            // The minimap button uses the second transform, the same one DrawHUD draws it with.
            // Its hit area is 10 pixels larger than the button in each direction.
            hudRec_Minimap = CalculateBoundingRectangle(new Rectangle((int)MinimapButtonPos.X, (int)MinimapButtonPos.Y, MinimapButton.Width+10, MinimapButton.Height+10), ref global2DTransformationHUD1);
        }

        /// <summary>
        /// Returns -1 for no change, 3 for a yaw change, 4 for a zoom change and 99 for the menu
        /// button. Later steps overwrite earlier ones in the same frame; for example, holding Up
        /// while clicking the menu button returns 99.
        /// </summary>
        public static int handleInput(ref GameStates gamestates)
        {
            int returnValue = -1;

            // While docked, nothing here runs: no input is read and the old states are not
            // updated, so the menu system handles all input.
            if (status != SHIPSTATUS.DOCKED)
            {
                currentKeyboardState = Keyboard.GetState();
                currentMouseState = Mouse.GetState();

                #region Camera Control
                // Camera zoom
                if (currentKeyboardState.IsKeyDown(Keys.Up))
                {
                    // Up moves the zoom down by 0.5 each frame the key is held, and Down moves it
                    // up, both subject to CameraZoom's limits.
                    CameraZoom(-0.5f);
                    returnValue = 4;
                }

                // camera zoom
                else if (currentKeyboardState.IsKeyDown(Keys.Down))
                {
                    CameraZoom(0.5f);
                    returnValue = 4;
                }

                // camera yaw
                // Rough implementation · Did work, but with glitches once in a while.
                else if (currentKeyboardState.IsKeyDown(Keys.Left))
                {
                    // Each held frame turns the camera 0.5°. Update folds the change into camDir.
                    CamYaw -= MathHelper.ToRadians(0.5f);
                    returnValue = 3;
                }
                // Right is not part of the Up/Down/Left chain, so it can combine with a zoom in
                // the same frame.
                if (currentKeyboardState.IsKeyDown(Keys.Right))
                {
                    CamYaw -= MathHelper.ToRadians(-0.5f);
                    returnValue = 3;
                }
                #endregion

                #region docking control
                // Compares the current state with the previous frame's, so holding LeftShift
                // starts docking once. It only works while Ports reports a dock nearby.
                if(Ports.closeDockIndex != -1 && currentKeyboardState.IsKeyDown(Keys.LeftShift) &&
                    oldKeyboardState.IsKeyUp(Keys.LeftShift))
                {
                    setStatusDocking(Ports.getCloseLookPoint());
                }
                #endregion

                #region Quest Control
                // Pressing Enter while a merchant offers a quest accepts it: the escort quest is
                // added as quest 99 and becomes the current quest.
                if (Merchant_Handler.getQuestState() == QUEST_STATUS.OFFERING && currentKeyboardState.IsKeyDown(Keys.Enter) &&
                    oldKeyboardState.IsKeyUp(Keys.Enter))
                {
                    Merchant_Handler.setQuestState(QUEST_STATUS.UNDERTAKEN);
                    Quests.AddQuest("Escort Merchant Ship", 99);
                    Quests.doneEscortShip_Q99 = false;
                    Quests.currentQuest = 99;
                }
                #endregion

                #region cannon up down

                // Each new LeftControl press moves to the next cannon slot through
                // ChangeCurrentCannon.
                if (currentKeyboardState.IsKeyDown(Keys.LeftControl) &&
                    oldKeyboardState.IsKeyUp(Keys.LeftControl))
                {
                    ChangeCurrentCannon();
                }

                #endregion

                #region Magic Equip
                // The number keys 1 to 4 pick a magic slot. Because this is an else-if chain, only
                // the first new key press in a frame counts.
                if (currentKeyboardState.IsKeyDown(Keys.D1) && oldKeyboardState.IsKeyUp(Keys.D1))
                {
                    Alchemy.setMagicAmmo(1);
                }
                else if (currentKeyboardState.IsKeyDown(Keys.D2) && oldKeyboardState.IsKeyUp(Keys.D2))
                {
                    Alchemy.setMagicAmmo(2);
                }
                else if (currentKeyboardState.IsKeyDown(Keys.D3) && oldKeyboardState.IsKeyUp(Keys.D3))
                {
                    Alchemy.setMagicAmmo(3);
                }
                else if (currentKeyboardState.IsKeyDown(Keys.D4) && oldKeyboardState.IsKeyUp(Keys.D4))
                {
                    Alchemy.setMagicAmmo(4);
                }
                #endregion
                
                LookAt = player.getPosition();

                // The HUD test runs before the button clicks and the screen updates. The open
                // screen can then widen DrawCursor, and the world click handling below depends on
                // the result.
                DrawCursor = checkIfCursorOnHUD();
                HUDButtonsCollision(ref returnValue);

                // The open screen's update returns whether it stays open, so a screen can close
                // itself by returning false.
                if (DrawArmoury)
                {
                    DrawArmoury = Armoury.DrawUpdate(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = Armoury.checkIfScreenContainsMouse();
                }
                else if (DrawInventory)
                {
                    DrawInventory = Inventory.DrawUpdate(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = Inventory.checkIfScreenContainsMouse();
                }
                else if (DrawAlchemy)
                {
                    DrawAlchemy = Alchemy.DrawUpdate(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = Alchemy.checkIfScreenContainsMouse();
                }
                else if (DrawWorldMap)
                {
                    DrawWorldMap = World_Map.Update(ref gamestates);

                    // Only asks the map about the mouse if it is still open after its own update.
                    if (!DrawCursor && DrawWorldMap)
                        DrawCursor = World_Map.checkIfScreenContainsMouse();
                }
                else if (DrawQuestJournal)
                {
                    DrawQuestJournal = Quests.Update(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = Quests.checkIfScreenContainsMouse();
                }
                else if (DrawSaveScreen)
                {
                    DrawSaveScreen = SaveScreen.Update(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = SaveScreen.checkIfScreenContainsMouse();
                }
                else if (DrawTrophyScreen)
                {
                    DrawTrophyScreen = TrophiesScreen.DrawUpdate(ref gamestates);

                    if (!DrawCursor)
                        DrawCursor = TrophiesScreen.checkIfScreenContainsMouse();
                }

                // World clicks and camera drags are handled only when the pointer is over neither
                // the HUD nor a screen. This keeps a right-click on a HUD slot from also firing a
                // cannon.
                if (!DrawCursor)
                {
                    mouseInput(ref returnValue);
                }
                

                // Saved at the end so that the next frame's press checks compare against this
                // frame.
                oldKeyboardState = currentKeyboardState;
                oldMouseState = currentMouseState;
            }
            return returnValue;
        }

        /// <summary>
        /// Fills HUDString with the name of the hovered cannon or magic slot and reports whether
        /// the pointer is on the HUD band or the minimap button. The slot tests are separate ifs,
        /// so where rectangles overlap the last match sets the text.
        /// </summary>
        private static bool checkIfCursorOnHUD()
        {
            HUDString = "";
            if (CheckIfMouseInRectangle(ref hudRec))
            {
                if (CheckIfMouseInRectangle(ref hudRec_Cannon1))
                {
                    HUDString = Armoury.getCannonName(1);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Cannon2))
                {
                    HUDString = Armoury.getCannonName(2);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Cannon3))
                {
                    HUDString = Armoury.getCannonName(3);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Cannon4))
                {
                    HUDString = Armoury.getCannonName(4);
                }

                if (CheckIfMouseInRectangle(ref hudRec_Magic1))
                {
                    HUDString = Alchemy.getMagicName(1);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Magic2))
                {
                    HUDString = Alchemy.getMagicName(2);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Magic3))
                {
                    HUDString = Alchemy.getMagicName(3);
                }
                if (CheckIfMouseInRectangle(ref hudRec_Magic4))
                {
                    HUDString = Alchemy.getMagicName(4);
                }

                return true;
            }
            if (CheckIfMouseInRectangle(ref hudRec_Minimap))
                return true;

            return false;
        }

        /// <summary>
        /// The minimap counts as shown while its top edge is below the screen top. Clicking the
        /// button or opening the world map moves it 300 pixels up, out of sight.
        /// </summary>
        public static bool isMiniMapShowing()
        {
            if (MinimapPosition.Y > 0)
                return true;
            return false;
        }

        /// <summary>
        /// On a new left click it toggles the clicked HUD button's screen, selects a magic or
        /// cannon slot, or slides the minimap. On a new right click it empties a slot, but only
        /// while the Armoury or Alchemy screen is open.
        /// </summary>
        private static void HUDButtonsCollision(ref int returnVal)
        {
            if (currentMouseState.LeftButton == ButtonState.Pressed &&
                oldMouseState.LeftButton == ButtonState.Released)
            {
                
                // inventory button.....
                if (CheckIfMouseInRectangle(ref hudRec_Inventory))
                {
                    // Opening a screen closes all the others and runs its setup. Closing it with a
                    // second click just clears its flag.
                    DrawInventory = !DrawInventory;
                    if (DrawInventory)
                    {
                        DrawArmoury = false;
                        DrawAlchemy = false;
                        DrawWorldMap = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;
                        Inventory.DrawInitialize();
                    }
                }
                // Magic Button..
                else if (CheckIfMouseInRectangle(ref hudRec_magic))
                {
                    DrawAlchemy = !DrawAlchemy;
                    if (DrawAlchemy)
                    {
                        DrawArmoury = false;
                        DrawInventory = false;
                        DrawWorldMap = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;
                        Alchemy.DrawInitialize();
                    }
                    else
                    {
                        Alchemy.DrawCleanUP();
                    }
                }
                //Weapons Button...
                else if (CheckIfMouseInRectangle(ref hudRec_weapons))
                {
                    DrawArmoury = !DrawArmoury;
                    if (DrawArmoury)
                    {
                        DrawAlchemy = false;
                        DrawInventory = false;
                        DrawWorldMap = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;
                        Armoury.DrawInitialize();
                    }
                    else
                    {
                        Armoury.DrawCleanUP();
                    }
                }
                //World Map Button...
                else if (CheckIfMouseInRectangle(ref hudRec_map))
                {
                    DrawWorldMap = !DrawWorldMap;
                    if (DrawWorldMap)
                    {   
                        World_Map.StaticInitialization();                        
                        DrawAlchemy = false;
                        DrawInventory = false;
                        DrawArmoury = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;
                    }
                    else
                    {
                        World_Map.CleanUP();
                    }
                }
                //Quest Journal....
                else if (CheckIfMouseInRectangle(ref hudRec_quest))
                {
                    DrawQuestJournal = !DrawQuestJournal;
                    if (DrawQuestJournal)
                    {
                        DrawAlchemy = false;
                        DrawInventory = false;
                        DrawWorldMap = false;
                        DrawArmoury = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;
                        Quests.DrawIntialize();
                    }
                    else
                    {
                        Quests.DrawCleanUP();
                    }
                }
                // save slots....
                else if (CheckIfMouseInRectangle(ref hudRec_save))
                {
                    DrawSaveScreen = !DrawSaveScreen;
                    if (DrawSaveScreen)
                    {
                        DrawAlchemy = false;
                        DrawInventory = false;
                        DrawWorldMap = false;
                        DrawArmoury = false;
                        DrawQuestJournal = false;
                        DrawTrophyScreen = false;
                        SaveScreen.initialize();
                    }
                    else
                    {
                        SaveScreen.CleanUP();
                    }
                }
                // menu...
                else if (CheckIfMouseInRectangle(ref hudRec_menu))
                {
                    // The menu button sets no flag here; it only hands 99 back to the caller of
                    // handleInput.
                    returnVal = 99;
                }
                // Trophy screen....
                else if (CheckIfMouseInRectangle(ref hudRec_trophy))
                {
                    DrawTrophyScreen = !DrawTrophyScreen;
                    if (DrawTrophyScreen)
                    {
                        DrawAlchemy = false;
                        DrawInventory = false;
                        DrawWorldMap = false;
                        DrawArmoury = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        TrophiesScreen.DrawInitialize();
                    }
                    else
                    {
                        TrophiesScreen.CleanUp();
                    }
                }
                // minimap....
                if(CheckIfMouseInRectangle(ref hudRec_Minimap))
                {
                    if (MinimapPosition.Y > 0)
                        MinimapPosition.Y -= 300;
                    else
                        MinimapPosition.Y += 300;
                }

                // magic...
                if(CheckIfMouseInRectangle(ref hudRec_Magic1))
                {
                    Alchemy.setMagicAmmo(1);
                }
                else if(CheckIfMouseInRectangle(ref hudRec_Magic2))
                {
                    Alchemy.setMagicAmmo(2);
                }
                else if (CheckIfMouseInRectangle(ref hudRec_Magic3))
                {
                    Alchemy.setMagicAmmo(3);
                }
                else if (CheckIfMouseInRectangle(ref hudRec_Magic4))
                {
                    Alchemy.setMagicAmmo(4);
                }
                // cannons...
                else if (CheckIfMouseInRectangle(ref hudRec_Cannon1))
                {
                    // A result of 0 means the slot is empty and the click is ignored. Otherwise
                    // the cannon number picks the projectile, and Armoury records the active slot.
                    uint val = Armoury.getCurrentCannon(1);
                    if (val != 0)
                    {
                        CurrentCannon = val;
                        player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                        Armoury.setCurrentSlot(1);
                    }
                }
                else if (CheckIfMouseInRectangle(ref hudRec_Cannon2))
                {
                    uint val = Armoury.getCurrentCannon(2);
                    if (val != 0)
                    {
                        CurrentCannon = val;
                        player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                        Armoury.setCurrentSlot(2);
                    }
                }
                else if (CheckIfMouseInRectangle(ref hudRec_Cannon3))
                {
                    uint val = Armoury.getCurrentCannon(3);
                    if (val != 0)
                    {
                        CurrentCannon = val;
                        player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                        Armoury.setCurrentSlot(3);
                    }
                }
                else if (CheckIfMouseInRectangle(ref hudRec_Cannon4))
                {
                    uint val = Armoury.getCurrentCannon(4);
                    if (val != 0)
                    {
                        CurrentCannon = val;
                        player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                        Armoury.setCurrentSlot(4);
                    }
                }
                
            }
            // Emptying a slot by right-click only works while its own screen is open, so a stray
            // right-click on the HUD cannot discard equipped items.
            if (currentMouseState.RightButton == ButtonState.Pressed &&
                oldMouseState.RightButton == ButtonState.Released)
            {
                if (DrawArmoury)
                {
                    if (CheckIfMouseInRectangle(ref hudRec_Cannon1))
                    {
                        Armoury.SetSlot2Empty(1);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Cannon2))
                    {
                        Armoury.SetSlot2Empty(2);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Cannon3))
                    {
                        Armoury.SetSlot2Empty(3);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Cannon4))
                    {
                        Armoury.SetSlot2Empty(4);
                    }
                }

                if (DrawAlchemy)
                {
                    if (CheckIfMouseInRectangle(ref hudRec_Magic1))
                    {
                        Alchemy.SetSlot2Empty(1);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Magic2))
                    {
                        Alchemy.SetSlot2Empty(2);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Magic3))
                    {
                        Alchemy.SetSlot2Empty(3);
                    }
                    else if (CheckIfMouseInRectangle(ref hudRec_Magic4))
                    {
                        Alchemy.SetSlot2Empty(4);
                    }
                }
            }
        }

        /// <summary>
        /// Moves Armoury to the next slot and equips that slot's cannon. A result of 0 from
        /// CycleSlot or from getCurrentCannon leaves the current cannon as it was.
        /// </summary>
        private static void ChangeCurrentCannon()
        {
            uint i = Armoury.CycleSlot();
            if (i != 0)
            {
                uint val = Armoury.getCurrentCannon((int)i);
                if (val != 0)
                {
                    CurrentCannon = val;
                    player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                    Armoury.setCurrentSlot(i);
                }
            }
        }

        /// <summary>
        /// Handles world clicks: middle-drag yaw, wheel zoom, a right click that fires, and a left
        /// click that moves. calculatePath runs first, so the hovered tile and ground point are up
        /// to date before any shot or move uses them.
        /// </summary>
        private static void mouseInput(ref int returnValue)
        {
            calculatePath();

            #region Camera control
            //camera Yaws...
            // Yeah I know. Copy paste. Perhaps I could have done it better. It works which is what I need..
            if (currentMouseState.MiddleButton == ButtonState.Pressed)
            {
                // A horizontal drag of 10 pixels turns the camera by 10°.
                int res = currentMouseState.X - oldMouseState.X;
                if (res != 0)
                {
                    CamYaw -= MathHelper.ToRadians(res);
                    returnValue = 3;
                }
            }
            // Lets keep the wheel scrolling a little slow for ease of use.
            CameraZoom((oldMouseState.ScrollWheelValue - currentMouseState.ScrollWheelValue) * 0.01f);

            if (oldMouseState.ScrollWheelValue - currentMouseState.ScrollWheelValue != 0)
            {
                returnValue = 4;
            }
            #endregion
            #region Launch Canon
            if (currentMouseState.RightButton == ButtonState.Pressed
                        && oldMouseState.RightButton == ButtonState.Released)
            {
                if (CurrentCannon != 0)
                {
                    // The first shot is queued before the repeat count below is set, so that count
                    // only controls the extra shots that Update chains after each firing animation
                    // ends.
                    setStatus2LaunchCannon();

                    // Cannon 7 sets one extra shot, so two shots in total. If it is fired again
                    // while that one repeat is still pending, the count becomes 2.
                    if (CurrentCannon == 7)
                    {
                        if (CannonRepeatCount == 1)
                        {
                            CannonRepeatCount = 2;
                        }
                        else
                        {
                            CannonRepeatCount = 1;
                        }
                    }
                    else if (CurrentCannon == 12)
                    {
                        if (CannonRepeatCount == 3)
                        {
                            CannonRepeatCount = 4;
                        }
                        else
                        {
                            CannonRepeatCount = 3;
                        }
                    }
                    else if (CurrentCannon == 10)
                    {
                        eneInRange = Grid.getBlockIDs(player.getTile());

                        if (eneInRange != null)
                        {
                            currEnemyInRange = 0;
                            CannonRepeatCount = eneInRange.Length-1;
                        }
                        else
                        {
                            currEnemyInRange = 0;
                            CannonRepeatCount = 0;
                        }                    
                    }
                }
                else
                {
                    // Explains why no cannon is equipped: an empty current slot counts as out of
                    // ammo, and anything else means no slot is selected.
                    if (Armoury.getCountCurrentSlot() == 0)
                    {
                        setMessage("Out of ammo", 2);
                    }
                    else
                    {
                        setMessage("Select a Cannon", 2);
                    }
                }
            }
            #endregion
            #region Player Movment Command
            if (currentMouseState.LeftButton == ButtonState.Pressed
                && oldMouseState.LeftButton == ButtonState.Released)
            {
                // The ship sets off toward the hovered tile, and the decal moves to that tile's
                // centre, 2.5 units up so it shows above the ground.
                setStatus2Move(mouseOverTileID);
                DecalPositions = Grid.getTilePosition(mouseOverTileID);
                DecalPositions.Y += 2.5f;
            }
            #endregion
        }

        /// <summary>
        /// Accepts the change only if the result lies strictly between 15 and 20, and then raises
        /// the camera offset by the same amount. For example, from 15 a step of -0.5 gives 14.5 and
        /// is rejected, while +0.5 gives 15.5 and is kept.
        /// </summary>
        private static void CameraZoom(float Value)
        {
            
            float tmp = CamZoom + Value;

            if (tmp > 15f && tmp < 20f)
            {
                CamZoom = tmp;
                Camera.incOffest(new Vector3(0, Value, 0));
            }
        }

        /// <summary>
        /// Runs one frame of ship logic in a fixed order: the state machine, the banner fade, the
        /// robot update and repeat shots, projectile damage, stealing, cannon and magic effects,
        /// enemy drops, Alchemy and pickups, trophies, and finally the camera yaw. It returns the
        /// resulting status.
        /// </summary>
        public static SHIPSTATUS Update(float elapseTime, ref GameStates gamestates, bool updateFlag, Matrix View)
        {            
            VIEW = View;

            // stateManager acts on the status left by the previous frame and by input, before the
            // robot update below can change it.
            stateManager(ref gamestates);
            elapsedTime = elapseTime;

            if (unlockNotificationTimer > 0)
            {
                // For example, with a banner value of 1 and an elapsed time of 0.1 per frame, the
                // banner fades over 20 frames before its texture is dropped.
                unlockNotificationTimer -= elapsedTime/2;
            }
            else
            {
                unlockNotificationTimer = 0;
                unlockNotificationTexture = null;
            }

            #region Robot Update Code
            // A true result marks a robot state transition. While firing, that is the point where
            // the next repeat shot is queued, or where the ship goes back to moving or idling.
            bool robotStateTransition = player.player_Update(updateFlag, TargetPostion);
            if (robotStateTransition)
            {
                if (status == SHIPSTATUS.FIRING_CANON)
                {                    
                    if (CannonRepeatCount > 0)
                    {
                        setStatus2LaunchCannon();
                        CannonRepeatCount--;
                    }
                    else
                    {
                        // When the last shot of a run ends, the ship goes back to moving if the
                        // shot was fired in a moving orientation, and otherwise goes idle.
                        if (orientation == ORIENTATION.FRONT_MOVE || orientation == ORIENTATION.LEFT_MOVE || orientation == ORIENTATION.RIGHT_MOVE)
                        {
                            status = SHIPSTATUS.MOVING;
                            player.setAIStatus("move");
                        }
                        else
                        {
                            status = SHIPSTATUS.IDLE;
                            player.setAIStatus("idle");
                        }
                    }
                }
                else
                {
                    status = SHIPSTATUS.IDLE;
                    player.setAIStatus("idle");
                }
            }
            if (player.hasProjectiles())
            {
                IList<BoundingBox> enemiesBBs = EnemyManager.getRobotBoundingBoxes();

                // The damage multiplier starts at 1 and gains 1 each for MAGIC.Magic5 and for the
                // bought damage upgrade. For example, a hit worth 5 against an enemy's box deals
                // 15 when both are active.
                int addisionalDamage= 1;

                if (AdditionHPMagic == true) addisionalDamage++;

                if (AdditionHPUpgrade == true) addisionalDamage++;

                for (int j = 0; j < enemiesBBs.Count; j++)
                {
                    float damage = player.CollisionDetection(enemiesBBs[j]) * addisionalDamage;
                    if (damage > 0)
                    {
                        // The index j is the enemy's position in the bounding-box list, so the
                        // damage reaches the enemy whose box was hit.
                        EnemyManager.updateEnemyHealth(EnemyType.NONE, j, -damage);
                    }
                }
            }
            #endregion
            
            if (doStealing == true)
            {
                DoShipsStealling(elapsedTime);
            }
            //######## Do Cannon Updation
            DoCannonUpdation();

            //####### Do Magic Updation
            DoMagicUpdation();

            GetDropsFromKilledEnemies();

            Alchemy.Update(elapsedTime);

            pickUps.Update(player.getTile(), elapsedTime);

            if (GoldCoins > 20000000)
            {
                //trophy Number 5 - black vault...
                TrophiesScreen.unlockTrophy(5);
            }

            if(XP > 3000)
            {
                // trophy number 10 - award of supremacy...
                TrophiesScreen.unlockTrophy(10);
            }

            // Trophy 3 needs two ten-kill events less than 120 time units apart with a different
            // kill count. Each event restarts the timer, so with kills counted at 10 and then at
            // 20 within 90 units, the trophy unlocks.
            trophy3Timer+=elapsedTime;
            if (EnemyManager.isNumberEnemyKilled10())
            {
                int val = EnemyManager.getNumberOfEneKilled();
                if (val != trophy3NumberKilled && trophy3Timer < 120)
                {
                    // Trophy Number 3 - opponents fear you...
                    TrophiesScreen.unlockTrophy(3);
                }

                trophy3Timer = 0;
                trophy3NumberKilled = val;
            }

            if (EnemyManager.getNumberOfEneKilled() > 15000)
            {
                // trophy Number 9 - reaper...
                TrophiesScreen.unlockTrophy(9);
            }

            // The yaw gathered this frame goes into the lasting camera direction and is then
            // zeroed, so input changes it only once.
            camDir -= CamYaw;
            CamYaw = 0;
            
            return status;
        }

        /// <summary>
        /// Once more than 60 time units have gathered and gold is above zero, each enemy within 100
        /// units with one of the listed model IDs takes its fixed amount. For example, 25 gold and
        /// two 20-gold thieves give -15, which is raised to 0. The timer only resets inside that
        /// branch, so with no gold it keeps growing.
        /// </summary>
        private static void DoShipsStealling(float elapsedTime)
        {
            stealingTimer += elapsedTime;
            if (GoldCoins > 0 && stealingTimer > 60.0f)
            {
                enemiesinRange = EnemyManager.getEnemiesInRange(player.getPosition(), 100);
                if (enemiesinRange != null)
                {
                    for(int i=0;i<enemiesinRange.Length;i++)
                    {
                        switch(enemiesinRange[i])
                        {
                            case 8021:                                    
                                GoldCoins-=10;
                                setMessage("10 Gold Stolen", 2);                        
                                break;

                            case 8022:                                                                  
                                GoldCoins-=20;
                                setMessage("20 Gold Stolen", 2);                        
                                break;

                            case 8023:                                    
                                GoldCoins-=30;
                                setMessage("30 Gold Stolen", 2);                        
                                break;
                        }
                    }
                }
                stealingTimer = 0;
            }
            if (GoldCoins < 0)
                GoldCoins = 0;
        }

        /// <summary>
        /// Gives the reward for the enemy model recorded as last killed and then marks it as
        /// handled, so each recorded kill pays out once.
        /// </summary>
        private static void GetDropsFromKilledEnemies()
        {
            // Getting the drops when an enemy is killed.
            switch (EnemyManager.LastKilledEnemyModelID)
            {
                case 1021:
                    XP += 4;
                    GoldCoins += 500;
                    setMessage("+4 Rep\n +500 Gold", 1);
                    break;
                case 1022:
                    XP += 6;
                    GoldCoins += 800;
                    // The item is added through BuyItem with a price of 0 and its return value is
                    // ignored, so the drop costs no gold.
                    Inventory.BuyItem(TRADE_ITEM.pearl, 1, 0);
                    setMessage("+6 Rep\n +800 Gold \n+1 Pearl", 1);
                    break;
                case 1023:
                    XP += 8;
                    GoldCoins += 1050;
                    setMessage("+8 Rep\n +1050 Gold", 1);
                    break;
                    // chieftain...
                case 1050:
                    XP += 20;
                    GoldCoins += 1750;
                    Inventory.BuyItem(TRADE_ITEM.lapis, 1, 0);
                    setMessage("+20 Rep\n +1750 Gold \n+1 Lapis Lazuli", 1);
                    break;
                case 1051:
                    XP += 22;
                    setMessage("+22 Rep", 1);
                    break;
                case 1052:
                    XP += 24;
                    GoldCoins += 2500;
                    setMessage("+24 Rep\n +2500 Gold", 1);
                    break;
                    // admiral...
                case 1041:
                    XP += 12;
                    GoldCoins += 1250;
                    setMessage("+12 Rep\n +1250 Gold", 1);
                    break;
                case 1042:
                    XP += 4;
                    Inventory.BuyItem(TRADE_ITEM.timber, 1, 0);
                    setMessage("+4 Rep\n +1 Timber", 1);
                    break;
                case 1043:
                    XP += 16;
                    Inventory.BuyItem(TRADE_ITEM.tigers_eye, 1, 0);
                    setMessage("+16 Rep\n +1 Tiger's Eye", 1);
                    break;
                    // Merchant ships...
                case 8021:
                    XP += 28;
                    Inventory.BuyItem(TRADE_ITEM.sapphire, 1, 0);
                    setMessage("+28 Rep\n+1 Sapphire", 1);
                    break;
                case 8022:
                    XP += 30;
                    Inventory.BuyItem(TRADE_ITEM.emerald, 1, 0);
                    setMessage("+30 Rep\n+1 Emerald", 1);
                    break;
                case 8023:
                    XP += 32;
                    Inventory.BuyItem(TRADE_ITEM.ruby, 1, 0);
                    setMessage("+32 Rep\n\n+1 Ruby", 1);
                    break;
            }
            // Resetting to -1 keeps the same kill from being rewarded again on the next Update.
            EnemyManager.LastKilledEnemyModelID = -1;
        }

        /// <summary>
        /// Re-reads the equipped cannon from Armoury each frame and applies the effect of cannons
        /// whose projectiles act where they land. Cannons 6, 11, 13 and 14 check whether their
        /// projectile collided and act on robots within 100 units of that point. Cannons 7, 10 and
        /// 12 keep their repeat counters so queued shots can finish; most others clear them.
        /// </summary>
        private static void DoCannonUpdation()
        {
            CurrentCannon = Armoury.getCurrentCannon();
            switch (CurrentCannon) 
            {
                case 6:
                    Vector3 position = player.CheckProjectileCollided(Cannon6AHIndex);
                    EnemyManager.SetAttackAnotherEnemyFlag(position, 100f);                    
                    CannonRepeatCount = 0;
                    eneInRange = null;
                    currEnemyInRange = -1;
                    break;
                case 7:
                    eneInRange = null;
                    currEnemyInRange = -1;
                    break;
                case 11:
                    // The position variable declared under case 6 is shared by the whole switch,
                    // which is why the later cases reuse it without declaring it again.
                    position = player.CheckProjectileCollided(Cannon11AHIndex);
                    EnemyManager.SetBlindRobot(position, 100f);
                    break;
                case 12:
                    eneInRange = null;
                    currEnemyInRange = -1;
                    break;
                case 13:
                    position = player.CheckProjectileCollided(Cannon13AHIndex);
                    EnemyManager.SetUpdateFlag(position, 100f);
                    CannonRepeatCount = 0;
                    break;
                case 14:
                    position = player.CheckProjectileCollided(Cannon14AHIndex);
                    EnemyManager.SetSlowlyDieRobots(position, 100f);
                    break;
                case 10:
                    break;
                default:
                    CannonRepeatCount = 0;
                    eneInRange = null;
                    currEnemyInRange = -1;
                    break;
            }
        }

        /// <summary>
        /// Undoes the previous magic's lasting effects first, then applies the current magic, every
        /// frame. Ongoing effects therefore repeat each frame: MAGIC.Magic4 on a ship with health
        /// 200 adds 0.4 per frame.
        /// </summary>
        private static void DoMagicUpdation()
        {
            MAGIC curr = Alchemy.getCurrentMagicAmmo();
            MAGIC old = Alchemy.getOldMagicAmmo();
            switch (old)
            {
                case MAGIC.Magic1:
                    player.setAdditionSpeed(0);
                    break;
                case MAGIC.Magic5:
                    AdditionHPMagic = false;
                    break;
                case MAGIC.Magic7:
                    // Puts the saved cannon back only if MAGIC.Magic7's cannon_17 projectile is
                    // still equipped, so a cannon chosen in the meantime is kept.
                    if (player.externProjectileIndex != Asset_Handler.getProjectileArrayIndex("cannon_17")) break;
                    CurrentCannon = oldCannon;
                    player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_" + CurrentCannon.ToString());
                    break;
                case MAGIC.Magic8:
                    if (potDoStealing == true)
                    {
                        doStealing = true;
                    }
                    break;
                case MAGIC.Magic10:
                    sendWrongPosition = false;
                    break;
                case MAGIC.Magic11:
                    Invulnerable = false;
                    break;
                case MAGIC.Magic12:
                    negateWhenHit = false;
                    break;
                case MAGIC.Magic2:
                    break;
                case MAGIC.Magic3:
                    break;
                case MAGIC.Magic4:
                    break;
                case MAGIC.Magic6:
                    break;
                case MAGIC.Magic9:
                    break;
                case MAGIC.Magic13:
                    break;
                case MAGIC.Magic14:
                    break;
                case MAGIC.Magic15:
                    break;
                case MAGIC.Magic16:
                    break;
                // Any magic without its own case, including none, clears all three defensive
                // flags.
                default:
                    sendWrongPosition = false;
                    Invulnerable = false;
                    negateWhenHit = false;
                    break;
            }
            switch (curr)
            {
                case MAGIC.Magic1:
                    player.setAdditionSpeed(0.5f);
                    break;
                case MAGIC.Magic2:
                    EnemyManager.updateEnemyHealthDistanceFromCollision(player.getPosition(), 
                        100f, -1f);
                    break;
                case MAGIC.Magic3:
                    Merchant_Handler.healMerchantShip(0.002f);
                    break;
                case MAGIC.Magic4:
                    float hpIncrement = player.getHealth() * 0.002f;
                    player.setHealth_increment(hpIncrement);
                    break;
                case MAGIC.Magic5:
                    AdditionHPMagic = true;
                    break;
                case MAGIC.Magic6:
                    EnemyManager.SetSlowlyDieRobots(player.getPosition(), 100f);                    
                    break;
                case MAGIC.Magic7:
                    // The cannon is remembered before cannon_17 takes over, so that ending
                    // MAGIC.Magic7 can restore it.
                    oldCannon = CurrentCannon;
                    player.externProjectileIndex = Asset_Handler.getProjectileArrayIndex("cannon_17");
                    break;
                // Only suspends stealing on levels that allow it; ending MAGIC.Magic8 turns it
                // back on.
                case MAGIC.Magic8:
                    if (potDoStealing == true)
                    {
                        doStealing = false;
                    }
                    break;
                case MAGIC.Magic9:
                    EnemyManager.SetUpdateFlag(player.getPosition(), 100f);
                    break;
                case MAGIC.Magic10:
                    sendWrongPosition = true;
                    break;
                case MAGIC.Magic11:
                    Invulnerable = true;
                    break;
                case MAGIC.Magic12:
                    negateWhenHit = true;
                    break;
                case MAGIC.Magic13:
                    // Ends four random enemies through EnemyManager each frame this magic is
                    // current.
                    EnemyManager.KillRandomEnemies(4);                    
                    break;
                case MAGIC.Magic14:
                    Merchant_Handler.healMerchantShip(0.05f);
                    float hpIncrement1 = player.getHealth() * 0.05f;
                    player.setHealth_increment(hpIncrement1);
                    break;
                case MAGIC.Magic15:
                    EnemyManager.updateEnemyHealthDistanceFromCollision(player.getPosition(),
                        100f, -7f);
                    break;
                case MAGIC.Magic16:
                    EnemyManager.SetBlindRobot(player.getPosition(), 100f);
                    break;
                // Without a current magic, every lasting effect this method sets is turned off.
                default:
                    AdditionHPMagic = false;
                    player.setAdditionSpeed(0);
                    sendWrongPosition = false;
                    Invulnerable = false;
                    negateWhenHit = false;
                    break;
            }
        }

        /// <summary>
        /// Advances one step of the ship state machine. Moving, docking and undocking end when the
        /// robot reports arrival or facing, and FIRING_CANON plays the attack each frame. DOCKED
        /// runs the port menu and applies any trade or upgrade it reports.
        /// </summary>
        private static void stateManager(ref GameStates gamestates)
        {
            switch (status)
            {
                case SHIPSTATUS.IDLE:
                    // Runs each idle frame, aimed at the last target tile.
                    player.startAnimation("idle", Grid.getTilePosition(TargetTile));
                    break;
                case SHIPSTATUS.MOVING:
                    // Returns true on arrival, which drops the ship back to idle.
                    if (player.moveAI(true))
                    {
                        status = SHIPSTATUS.IDLE;
                        player.setAIStatus("idle");
                    }
                    break;
                case SHIPSTATUS.UNDOCKING:
                    // Undocking finishes once the ship is facing the dock's look point, and then
                    // input resumes.
                    if (player.lookAT(Grid.getTilePosition(Ports.getCloseLookPoint())))
                    {
                        status = SHIPSTATUS.IDLE;
                        player.setAIStatus("idle");
                    }
                    break;
                case SHIPSTATUS.FIRING_CANON:
                    LaunchAttack("attack", false);
                    break;
                case SHIPSTATUS.DOCKING:
                    // Docking finishes on arrival, which pauses sounds and opens the dock menu.
                    if (player.moveAI())
                    {
                        setStatusDocked();
                    }
                    break;
                case SHIPSTATUS.DOCKED:
                    // A closed menu (null) while docked triggers undocking at the end of this
                    // case. Every HUD screen is kept closed while a port menu is up.
                    if (menu != null)
                    {
                        DrawInventory = false;
                        DrawArmoury = false;
                        DrawAlchemy = false;
                        DrawWorldMap = false;
                        DrawQuestJournal = false;
                        DrawSaveScreen = false;
                        DrawTrophyScreen = false;

                        string strMenuChanged = menu.Update(ref gamestates);
                        string menu1Name = menu.getMenu1Name();
                        string menuName = menu.getMenuName();
                        if (menu1Name == "small box")
                        {
                            int buyPrice;
                            int buyQty;
                            // Recomputed every frame from the text boxes. A box that doesn't parse
                            // counts as 0, so a price of 12 and quantity 5 gives 60, and an empty
                            // quantity gives 0.
                            int.TryParse(menu.getTextBoxTextID("buy_price"), NumberStyles.Integer, CultureInfo.InvariantCulture, out buyPrice);
                            int.TryParse(menu.getTextBoxTextID("qty_buy"), NumberStyles.Integer, CultureInfo.InvariantCulture, out buyQty);
                            int repPoints = buyPrice * buyQty;
                            menu.setTextBoxTextID("rep_points", repPoints.ToString());
                        }
                        if (menuName == "dockpoint menu")
                        {
                            // A merchant or tavern choice offers a side quest if one is available.
                            // Otherwise it shows a random dialogue for 500 DrawScreen calls.
                            // Clearing the string afterwards makes it act once per choice.
                            if (Menu_Manager.getString1() == "merchant")
                            {
                                if (!Quests.checkSideQuestAvailability(true, ref gamestates))
                                {
                                    Dialogue_Handler.generateNewRandDialogue();
                                    drawRandomDialogue = true;
                                    drawRandomDialogueCounter = 500;
                                }
                            }
                            else if (Menu_Manager.getString1() == "tavern")
                            {
                                if (!Quests.checkSideQuestAvailability(false, ref gamestates))
                                {
                                    Dialogue_Handler.generateNewRandDialogue();
                                    drawRandomDialogue = true;
                                    drawRandomDialogueCounter = 500;
                                }
                            }
                            Menu_Manager.setStringVar1("");
                        }
                        else
                        {
                            if (menuName == "ship merchandise")
                            {
                                // Button states are checked again each frame, so purchases that
                                // have become unaffordable or were already made grey out at once.
                                checkMerchandiseButtons();
                                string tmp = Menu_Manager.getString1();
                                if (tmp == "repair")
                                {
                                    // Cost is ten gold per missing health point, truncated before
                                    // the multiply: a maximum of 100 and current 72.6 give
                                    // (int)27.4 × 10 = 270. Current health is then set to 100000.
                                    int gold = (int)(player.getHealth() - player.getCurrentHealth()) * 10;
                                    GoldCoins -= gold;
                                    player.setCurrentHealth(100000f);
                                    menu.setTextBoxTextID("repair_cost", "0");
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    Sound_Handler.Play("Event_buy", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "StorageSlot")
                                {
                                    GoldCoins -= 1000;
                                    Inventory.setNUMBER_OF_SLOTS();
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(1, 0);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "CannonSlot")
                                {
                                    GoldCoins -= 3000;
                                    Armoury.setNUMBER_OF_SLOTS();
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(1, 1);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "MagicSlots")
                                {
                                    GoldCoins -= 3800;
                                    Alchemy.setNUMBER_OF_SLOTS();
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(1, 2);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "HP")
                                {
                                    // Passes half of getHealth() to setHealth.
                                    // checkMerchandiseButtons counts any getHealth() above 100 as
                                    // already bought.
                                    GoldCoins -= 6000;
                                    player.setHealth(player.getHealth() / 2);
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(1, 3);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "Speed")
                                {
                                    GoldCoins -= 7000;
                                    player.setAdditionSpeed_Upgrade(0.5f);
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(2, 0);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "DamageReceived")
                                {
                                    GoldCoins -= 12000;
                                    defenceUpgrade = true;
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(2, 1);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "MaxSlots")
                                {
                                    GoldCoins -= 18000;
                                    Inventory.setMAXSlots();
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    menu.disableButton(2, 2);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                else if (tmp == "DamageGiven")
                                {
                                    GoldCoins -= 25000;
                                    AdditionHPUpgrade = true;
                                    menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    // Buying the damage upgrade clears the MAGIC.Magic5 damage
                                    // flag at the same time.
                                    AdditionHPMagic = false;
                                    menu.disableButton(2, 3);
                                    Sound_Handler.Play("Event_upgrade purchased", SoundEmitterType.player, 1, Vector3.Zero);
                                }
                                // Cleared so the same purchase is not applied again on the next
                                // frame.
                                Menu_Manager.setStringVar1("");
                            }
                            drawRandomDialogue = false;
                            drawRandomDialogueCounter = 0;
                        }
                        
                        // Leaving the dock menu starts undocking. Closing a shop applies the trade
                        // when getBoolVar1 is true, with getBoolVar2 choosing buy over sell.
                        // Quantities and prices come from the menu strings through Int32.Parse,
                        // which throws on text that isn't a number.
                        if (strMenuChanged == "CloseMenu")
                        {
                            if (menuName == "dockpoint menu")
                            {
                                setStatus2Undocking(Ports.getCloseLookPoint());
                                menu = null;
                            }
                            else
                            {                                
                                if (Menu_Manager.getBoolVar1() == true)
                                {
                                    if (menuName == "trade shop")
                                    {
                                        TRADE_ITEM item = getItemFromName(Menu_Manager.getString1());
                                        if (Menu_Manager.getBoolVar2() == true)
                                        {
                                            // BuyItem returns the cost, which is taken from gold;
                                            // SellItems below returns the proceeds, which are
                                            // added.
                                            GoldCoins -= Inventory.BuyItem(item, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture), Int32.Parse(Menu_Manager.getString3(), CultureInfo.InvariantCulture));
                                            Sound_Handler.Play("Event_buy", SoundEmitterType.player, 1, Vector3.Zero);
                                        }
                                        else
                                        {
                                            GoldCoins += Inventory.SellItems(item, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture), Int32.Parse(Menu_Manager.getString3(), CultureInfo.InvariantCulture));
                                            Sound_Handler.Play("Event_sell", SoundEmitterType.player, 1, Vector3.Zero);
                                        }
                                        menu.setTextBoxTextID("gold", GoldCoins.ToString());
                                    }
                                    else if (menuName == "ammo shop")
                                    {
                                        // A name that matches no cannon gives CANNON.NONE and is
                                        // then treated as a magic item.
                                        CANNON cannon = getCannonFromName(Menu_Manager.getString1());
                                        if (cannon != CANNON.NONE)
                                        {
                                            if (Menu_Manager.getBoolVar2() == true)
                                            {
                                                GoldCoins -= Armoury.BuyItem(cannon, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture));                                                
                                                Sound_Handler.Play("Event_buy", SoundEmitterType.player, 1, Vector3.Zero);
                                            }
                                            else
                                            {
                                                GoldCoins += Armoury.SellItems(cannon, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture));                                                
                                                Sound_Handler.Play("Event_sell", SoundEmitterType.player, 1, Vector3.Zero);
                                            }
                                            menu.setTextBoxTextID("gold_qty", GoldCoins.ToString());
                                        }
                                        else
                                        {
                                            MAGIC magic = getMagicFromName(Menu_Manager.getString1());
                                            if (Menu_Manager.getBoolVar2() == true)
                                            {
                                                GoldCoins -= Alchemy.BuyItem(magic, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture));                                                
                                                Sound_Handler.Play("Event_buy", SoundEmitterType.player, 1, Vector3.Zero);
                                            }
                                            else
                                            {
                                                GoldCoins += Alchemy.SellItems(magic, Int32.Parse(Menu_Manager.getString2(), CultureInfo.InvariantCulture));                                                
                                                Sound_Handler.Play("Event_sell", SoundEmitterType.player, 1, Vector3.Zero);
                                            }
                                            menu.setTextBoxTextID("gold_qty", GoldCoins.ToString());
                                        }
                                    }
                                }
                            }
                        }
                        else if (strMenuChanged == "trade shop")
                        {
                            // A trade good can be chosen only if the port stocks it or the ship
                            // holds some. Musk, turquoise, porcelain and ivory also need their
                            // unlock flags. The gems in row 1, columns 2 to 7, need to be held.
                            if (!Ports.hasItem(TRADE_ITEM.beads) && !(Inventory.has(TRADE_ITEM.beads)))
                                menu.disableButton(0, 0);
                            if (!Ports.hasItem(TRADE_ITEM.silk) && !(Inventory.has(TRADE_ITEM.silk)))
                                menu.disableButton(0, 1);
                            if (!Ports.hasItem(TRADE_ITEM.cacao) && !(Inventory.has(TRADE_ITEM.cacao)))
                                menu.disableButton(0, 2);
                            if (!Ports.hasItem(TRADE_ITEM.timber) && !(Inventory.has(TRADE_ITEM.timber)))
                                menu.disableButton(0, 3);
                            if (!Ports.hasItem(TRADE_ITEM.papyrus) && !(Inventory.has(TRADE_ITEM.papyrus)))
                                menu.disableButton(0, 4);

                            if (muskUnlocked == false)
                                menu.disableButton(0, 5);
                            if (!Ports.hasItem(TRADE_ITEM.musk) && !(Inventory.has(TRADE_ITEM.musk)))
                                menu.disableButton(0, 5);

                            if (turquoiseUnlocked == false)
                                menu.disableButton(0, 6);
                            if (!Ports.hasItem(TRADE_ITEM.turqoise) && !(Inventory.has(TRADE_ITEM.turqoise)))
                                menu.disableButton(0, 6);

                            if (!Ports.hasItem(TRADE_ITEM.myrrh) && !(Inventory.has(TRADE_ITEM.myrrh)))
                                menu.disableButton(0, 7);

                            if (porcelinUnlocked == false)
                                menu.disableButton(1, 0);
                            if (!Ports.hasItem(TRADE_ITEM.porcelain) && !(Inventory.has(TRADE_ITEM.porcelain)))
                                menu.disableButton(1, 0);

                            if (ivoryUnlocked == false)
                                menu.disableButton(1, 1);
                            if (!Ports.hasItem(TRADE_ITEM.ivory) && !(Inventory.has(TRADE_ITEM.ivory)))
                                menu.disableButton(1, 1);

                            if (!Inventory.has(TRADE_ITEM.ruby))
                                menu.disableButton(1, 2);
                            if (!Inventory.has(TRADE_ITEM.emerald))
                                menu.disableButton(1, 3);
                            if (!Inventory.has(TRADE_ITEM.sapphire))
                                menu.disableButton(1, 4);
                            if (!Inventory.has(TRADE_ITEM.lapis))
                                menu.disableButton(1, 5);
                            if (!Inventory.has(TRADE_ITEM.tigers_eye))
                                menu.disableButton(1, 6);
                            if (!Inventory.has(TRADE_ITEM.pearl))
                                menu.disableButton(1, 7);
                            menu.setTextBoxTextID("gold", GoldCoins.ToString());
                        }
                        else if (strMenuChanged == "ammo shop")
                        {
                            // Ammo shop rows 0 to 3 are gated by zone and XP. A row is fully
                            // disabled until its zone unlocks, and then its higher columns open as
                            // XP rises. For example, with Zone2 unlocked and XP 250, row 1 columns
                            // 5 to 7 stay disabled. Row 0 needs no zone: XP 75 disables columns 6
                            // and 7.
                            if (cannon15Unlocked == false)
                                menu.disableButton(3,6);


                            if (ammo16Unlocked == false)
                                menu.disableButton(3, 3);

                            if (Zone4Unlocked)
                            {
                                if (XP < 700)
                                {
                                    menu.disableButton(3, 7);
                                    menu.disableButton(3, 6);
                                    menu.disableButton(3, 5);
                                    menu.disableButton(3, 4);
                                }
                                else if (XP < 800)
                                {
                                    menu.disableButton(3, 6);
                                    menu.disableButton(3, 5);
                                    menu.disableButton(3, 7);
                                }
                                else if (XP < 1000)
                                {
                                    menu.disableButton(3, 6);
                                    menu.disableButton(3, 7);
                                }
                                else if (XP < 1200)
                                {
                                    menu.disableButton(3, 7);
                                }
                            }
                            else
                            {
                                menu.disableButton(3, 7);
                                menu.disableButton(3, 6);
                                menu.disableButton(3, 5);
                                menu.disableButton(3, 4);
                                menu.disableButton(3, 3);
                                menu.disableButton(3, 2);
                                menu.disableButton(3, 1);
                                menu.disableButton(3, 0);
                            }

                            if (Zone3Unlocked)
                            {
                                if (XP < 430)
                                {
                                    menu.disableButton(2, 7);
                                    menu.disableButton(2, 6);
                                    menu.disableButton(2, 5);
                                    menu.disableButton(2, 4);
                                }
                                else if (XP < 510)
                                {
                                    menu.disableButton(2, 6);
                                    menu.disableButton(2, 5);
                                    menu.disableButton(2, 7);
                                }
                                else if (XP < 520)
                                {
                                    menu.disableButton(2, 7);
                                    menu.disableButton(2, 6);
                                }
                                else if (XP < 600)
                                {
                                    menu.disableButton(2, 7);
                                }
                            }
                            else
                            {
                                menu.disableButton(2, 7);
                                menu.disableButton(2, 6);
                                menu.disableButton(2, 5);
                                menu.disableButton(2, 4);
                                menu.disableButton(2, 3);
                                menu.disableButton(2, 2);
                                menu.disableButton(2, 1);
                                menu.disableButton(2, 0);
                            }

                            if (Zone2Unlocked)
                            {
                                if (XP < 200)
                                {
                                    menu.disableButton(1, 7);
                                    menu.disableButton(1, 6);
                                    menu.disableButton(1, 5);
                                    menu.disableButton(1, 4);
                                }
                                else if (XP < 300)
                                {
                                    menu.disableButton(1, 6);
                                    menu.disableButton(1, 5);
                                    menu.disableButton(1, 7);
                                }
                                else if (XP < 400)
                                {
                                    menu.disableButton(1, 6);
                                    menu.disableButton(1, 7);
                                }
                                else if (XP < 430)
                                {
                                    menu.disableButton(1, 7);
                                }
                            }
                            else
                            {
                                menu.disableButton(1, 7);
                                menu.disableButton(1, 6);
                                menu.disableButton(1, 5);
                                menu.disableButton(1, 4);
                                menu.disableButton(1, 3);
                                menu.disableButton(1, 2);
                                menu.disableButton(1, 1);
                                menu.disableButton(1, 0);
                            }

                            if (XP < 50)
                            {
                                menu.disableButton(0, 7);
                                menu.disableButton(0, 6);
                                menu.disableButton(0, 5);
                            }
                            else if (XP < 100)
                            {
                                menu.disableButton(0, 6);
                                menu.disableButton(0, 7);
                            }
                            else if (XP < 150)
                            {
                                menu.disableButton(0, 7);
                            }

                            menu.setTextBoxTextID("gold_qty", GoldCoins.ToString());
                            menu.setTextBoxTextID("rep_qty", XP.ToString());
                        }
                        else if (strMenuChanged == "ship merchandise")
                        {
                            checkMerchandiseButtons();
                            menu.setTextBoxTextID("gold", GoldCoins.ToString());
                            menu.setTextBoxTextID("rep", XP.ToString());
                        }
                        else if (strMenuChanged == "small box")
                        {
                            // Fills in the trade dialog for the named item. The buy limit comes
                            // from the port price and Inventory. A buy price of 0 disables the buy
                            // buttons and sets the quantity limit to 0.
                            if (menuName == "trade shop")
                            {
                                ushort buyPrice;
                                string buy_letters;
                                short qty_buy = 0;

                                TRADE_ITEM item = getItemFromName(menu.getTextBoxTextID("name"));
                                buyPrice = Ports.getCurrentPrice(item, false);
                                buy_letters = buyPrice.ToString();

                                if (buy_letters == "0")
                                {
                                    menu.disableButton(1, 0);
                                    menu.disableButton(1, 1);
                                    menu.disableButton(1, 2);
                                    menu.disableButton(2, 0);
                                    buy_letters = "0";
                                    menu.setTextboxMaxValue(qty_buy, "qty_buy");
                                }
                                else
                                {
                                    qty_buy = (short)Inventory.getMaxBuyNumber(item, buyPrice);
                                    menu.setTextboxMaxValue(qty_buy, "qty_buy");
                                }
                                menu.setTextBoxTextID("buy_price", buy_letters);
                                menu.setTextboxMinValue(0, "qty_buy");

                                // A buy limit of 0 shows the price in red.
                                if (qty_buy == 0)
                                {
                                    menu.setTextBoxColorID("buy_price", Color.Red);
                                }

                                ushort sellPrice = 0;
                                string sell_letters;
                                string possession;
                                if (!Inventory.has(item))
                                {
                                    menu.disableButton(1, 3);
                                    menu.disableButton(1, 4);
                                    menu.disableButton(1, 5);
                                    menu.disableButton(2, 1);
                                    sell_letters = "0";
                                    possession = "0";
                                    sellPrice = 0;
                                }
                                else
                                {
                                    sellPrice = Ports.getCurrentPrice(item, true);
                                    sell_letters = sellPrice.ToString();

                                    if (sell_letters == "0")
                                    {
                                        // When the local port offers nothing for an item the ship
                                        // holds, the nearest port's price is shown instead.
                                        sellPrice = Ports.getPriceFromNearestPort(item);
                                        sell_letters = sellPrice.ToString();
                                    }

                                    possession = Inventory.getCount(item).ToString();
                                }
                                menu.setTextBoxTextID("sell_price", sell_letters);

                                // Green means selling now beats the average paid. For example, an
                                // average of 40 and a sell price of 55 shows green; an equal price
                                // shows blue.
                                if (sellPrice > Inventory.getAverageBoughtPrice(item))
                                {
                                    menu.setTextBoxColorID("sell_price", Color.Green);
                                }
                                else
                                {
                                    menu.setTextBoxColorID("sell_price", Color.Blue);
                                }

                                menu.setTextBoxTextID("possession", possession);

                                // The sell quantity is capped at the amount held, cast to short
                                // for the text box.
                                menu.setTextboxMaxValue((short)Inventory.getCount(item), "qty_sell");
                                menu.setTextboxMinValue(0, "qty_sell");
                            }
                            else
                            {
                                CANNON cannon = getCannonFromName(menu.getTextBoxTextID("name"));
                                if (cannon != CANNON.NONE)
                                {
                                    string buy = Armoury.getPrice(cannon).ToString();
                                    if (buy == "0")
                                    {
                                        menu.disableButton(1, 0);
                                        menu.disableButton(1, 1);
                                        menu.disableButton(1, 2);
                                        menu.disableButton(2, 0);
                                        buy = "0";
                                    }
                                    menu.setTextBoxTextID("buy_price", buy);

                                    menu.setTextboxMaxValue((short)Armoury.getMaxBuyNumber(cannon), "qty_buy");
                                    menu.setTextboxMinValue(0, "qty_buy");

                                    string poss;
                                    string sell;
                                    if (!Armoury.has(cannon))
                                    {
                                        menu.disableButton(1, 3);
                                        menu.disableButton(1, 4);
                                        menu.disableButton(1, 5);
                                        menu.disableButton(2, 1);
                                        poss = "0";
                                        sell = "0";
                                    }
                                    else
                                    {
                                        sell = Armoury.getPrice(cannon).ToString();

                                        poss = Armoury.getCount(cannon).ToString();
                                    }
                                    menu.setTextBoxTextID("possession", poss);
                                    menu.setTextBoxTextID("sell_price", sell);

                                    menu.setTextboxMaxValue((short)Armoury.getCount(cannon), "qty_sell");
                                    menu.setTextboxMinValue(0, "qty_sell");
                                }
                                else
                                {
                                    MAGIC magic = getMagicFromName(menu.getTextBoxTextID("name"));                                    
                                    string buy = Alchemy.getPrice(magic).ToString();
                                    if (buy == "0")
                                    {
                                        menu.disableButton(1, 1);
                                        menu.disableButton(1, 2);
                                        menu.disableButton(2, 0);
                                        // For magic, a price of 0 is shown as "Not enough RP" in
                                        // place of the number.
                                        buy = "Not enough RP";
                                    }
                                    menu.setTextBoxTextID("buy_price", buy);

                                    menu.setTextboxMaxValue((short)Alchemy.getMaxBuyNumber(magic), "qty_buy");
                                    menu.setTextboxMinValue(0, "qty_buy");

                                    string poss;
                                    string sell;
                                    if (!Alchemy.has(magic))
                                    {
                                        menu.disableButton(1, 5);
                                        menu.disableButton(2, 1);
                                        sell = "0";
                                        poss = "0";
                                    }
                                    else
                                    {
                                        sell = Alchemy.getPrice(magic).ToString();
                                        poss = Alchemy.getCount(magic).ToString(); 
                                    }
                                    menu.setTextBoxTextID("possession", poss);
                                    menu.setTextBoxTextID("sell_price", sell);

                                    menu.setTextboxMaxValue((short)Alchemy.getCount(magic), "qty_sell");
                                    menu.setTextboxMinValue(0, "qty_sell");
                                }
                            }
                        }
                    }
                    else
                    {
                        setStatus2Undocking(Ports.getCloseLookPoint());
                    }
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Greys out each upgrade button that has already been bought or whose XP or gold threshold
        /// isn't met. The gold thresholds equal the prices stateManager subtracts: storage 50 XP
        /// and 1000 gold, cannon slot 200 and 3000, magic slot 250 and 3800, HP 400 and 6000, speed
        /// 500 and 7000, defence 550 and 12000, max slots 650 and 18000, damage 800 and 25000.
        /// Repair is disabled when its cost exceeds the gold held.
        /// </summary>
        private static void checkMerchandiseButtons()
        {
            if (Alchemy.SlotsUpgraded() || XP < 250
                || GoldCoins < 3800)
            {
                menu.disableButton(1, 2);
            }
            if (Armoury.SlotsUpgraded() || XP < 200
                || GoldCoins < 3000)
            {
                menu.disableButton(1, 1);
            }
            if (Inventory.MaxSlots() || XP < 650
                || GoldCoins < 18000)
            {
                menu.disableButton(2, 2);
            }
            if (Inventory.SlotsUpgraded() || XP < 50
                || GoldCoins < 1000)
            {
                menu.disableButton(1, 0);
            }
            if (player.getHealth() > 100f || XP < 400
                || GoldCoins < 6000)
            {
                menu.disableButton(1, 3);
            }
            if (player.getAddiTionalSpeed_upgradeSet() || XP < 500
                || GoldCoins < 7000)
            {
                menu.disableButton(2, 0);
            }
            if (defenceUpgrade == true || XP < 550
                || GoldCoins < 12000)
            {
                menu.disableButton(2, 1);
            }
            if (AdditionHPUpgrade == true || XP < 800
                || GoldCoins < 25000)
            {
                menu.disableButton(2, 3);
            }
            int gold = (int)(player.getHealth() - player.getCurrentHealth()) * 10;
            menu.setTextBoxTextID("repair_cost", gold.ToString());
            if (gold > GoldCoins)
            {
                menu.disableButton(0, 0);
            }
        }

        /// <summary>
        /// Strict comparisons leave out the edges: for a rectangle with X 1 and width 50, mouse X 1
        /// and 51 are outside, while 2 through 50 are inside.
        /// </summary>
        private static bool CheckIfMouseInRectangle(ref Rectangle rec)
        {
            if (currentMouseState.X > rec.X && currentMouseState.X < (rec.X + rec.Width) &&
                currentMouseState.Y > rec.Y && currentMouseState.Y < (rec.Y + rec.Height))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the lower-cased display name to a trade good. An unknown name falls back to
        /// beads.
        /// </summary>
        private static TRADE_ITEM getItemFromName(string Name)
        {
            TRADE_ITEM item = TRADE_ITEM.beads;
            Name = Name.ToLowerInvariant();
            switch (Name)
            {
                case "beads":
                    item = TRADE_ITEM.beads;
                    break;
                case "silk":
                    item = TRADE_ITEM.silk;
                    break;
                case "cacao beans":
                    item = TRADE_ITEM.cacao;
                    break;
                case "timber":
                    item = TRADE_ITEM.timber;
                    break;
                case "papyrus":
                    item = TRADE_ITEM.papyrus;
                    break;
                case "musk":
                    item = TRADE_ITEM.musk;
                    break;
                case "turquoise":
                    item = TRADE_ITEM.turqoise;
                    break;
                case "myrrh":
                    item = TRADE_ITEM.myrrh;
                    break;
                case "porcelain":
                    item = TRADE_ITEM.porcelain;
                    break;
                case "ivory":
                    item = TRADE_ITEM.ivory;
                    break;
                case "ruby":
                    item = TRADE_ITEM.ruby;
                    break;
                case "emerald":
                    item = TRADE_ITEM.emerald;
                    break;
                case "sapphire":
                    item = TRADE_ITEM.sapphire;
                    break;
                case "lapis lazuli":
                    item = TRADE_ITEM.lapis;
                    break;
                case "tiger's eye":
                    item = TRADE_ITEM.tigers_eye;
                    break;
                case "pearl":
                    item = TRADE_ITEM.pearl;
                    break;
            }
            return item;
        }

        /// <summary>
        /// Matches the lower-cased display name to a cannon. An unknown name returns CANNON.NONE,
        /// which shop code uses to treat the item as magic.
        /// </summary>
        private static CANNON getCannonFromName(string Name)
        {
            CANNON item = CANNON.NONE;
            Name = Name.ToLowerInvariant();
            switch (Name)
            {
                case "cannon":
                    item = CANNON.Cannon1;
                    break;
                case "hell fire":
                    item = CANNON.Cannon2;
                    break;
                case "hail storm":
                    item = CANNON.Cannon3;
                    break;
                case "sunrise":
                    item = CANNON.Cannon4;
                    break;
                case "malign avenger":
                    item = CANNON.Cannon5;
                    break;
                case "descending star":
                    item = CANNON.Cannon6;
                    break;
                case "steel crusher":
                    item = CANNON.Cannon7;
                    break;
                case "black triumph":
                    item = CANNON.Cannon8;
                    break;
                case "freezing death":
                    item = CANNON.Cannon9;
                    break;
                case "chaos-doom":
                    item = CANNON.Cannon10;
                    break;

                case "dazzler":
                    item = CANNON.Cannon11;
                    break;
                case "steel reaper":
                    item = CANNON.Cannon12;
                    break;
                case "gaias grip":
                    item = CANNON.Cannon13;
                    break;
                case "vermin fang":
                    item = CANNON.Cannon14;
                    break;
                case "devastator":
                    item = CANNON.Cannon15;
                    break;
                case "warthorn":
                    item = CANNON.Cannon16;
                    break;
            }
            return item;
        }

        /// <summary>
        /// Matches the lower-cased display name to a magic item. An unknown name returns
        /// MAGIC.NONE.
        /// </summary>
        private static MAGIC getMagicFromName(string Name)
        {
            MAGIC item = MAGIC.NONE;
            Name = Name.ToLowerInvariant();
            switch (Name)
            {
                case "star blaze":
                    item = MAGIC.Magic1;
                    break;
                case "zeus fury":
                    item = MAGIC.Magic2;
                    break;
                case "saviour minora":
                    item = MAGIC.Magic3;
                    break;
                case "golden touch":
                    item = MAGIC.Magic4;
                    break;
                case "hecate's anger":
                    item = MAGIC.Magic5;
                    break;
                case "venom mist":
                    item = MAGIC.Magic6;
                    break;
                case "avenger":
                    item = MAGIC.Magic7;
                    break;
                case "protector":
                    item = MAGIC.Magic8;
                    break;
                case "nightmare":
                    item = MAGIC.Magic9;
                    break;
                case "iron soul":
                    item = MAGIC.Magic10;
                    break;
                case "obsidian heart":
                    item = MAGIC.Magic11;
                    break;
                case "angel light":
                    item = MAGIC.Magic12;
                    break;
                case "poseidons wrath":
                    item = MAGIC.Magic13;
                    break;
                case "saviour majora":
                    item = MAGIC.Magic14;
                    break;
                case "tempest":
                    item = MAGIC.Magic15;
                    break;
                case "nemesis":
                    item = MAGIC.Magic16;
                    break;
            }
            return item;
        }

        public static int getTile()
        {
            return (player.getTile());
        }

        /// <summary>
        /// While the escort quest is undertaken, callers get the merchant ship's tile. While
        /// docked, they get a random non-colliding tile; otherwise they get the ship's own tile.
        /// </summary>
        public static int getTileWithCheck()
        {
            if(Merchant_Handler.getQuestState() == QUEST_STATUS.UNDERTAKEN)
            {
                return Merchant_Handler.getQuestMerchantTile();
            }
            if (status == SHIPSTATUS.DOCKED)
            {                
                return Grid.getRandomNonCollidingTile();
            }
            return (player.getTile());
        }

        public static Vector3 getPosition()
        {
            return (player.getPosition());
        }

        /// <summary>
        /// While the escort quest is undertaken, callers get the merchant ship's position. Under
        /// MAGIC.Magic10 they get a random non-colliding tile position drawn between tile-2 and
        /// tile+2.
        /// </summary>
        public static Vector3 getPositionWithCheck()
        {
            #region My Stuff
            if(Merchant_Handler.getQuestState() == QUEST_STATUS.UNDERTAKEN)
            {
                return Merchant_Handler.getQuestMerchantPosition();
            }

            if (sendWrongPosition == true)
            {
                int tile = player.getTile();
                return Grid.getRandomNonCollidingTilePosition(tile - 2, tile + 2);
            }
            #endregion

            return player.getPosition();
        }

        public static Matrix getWorld()
        {
            return (player.getWorldMatrix());
        }

        /// <summary>
        /// Reports the merchant ship's box instead of the player's while the escort quest is
        /// undertaken.
        /// </summary>
        public static BoundingBox getBoundingBoxWithCheck()
        {
            if(Merchant_Handler.getQuestState() == QUEST_STATUS.UNDERTAKEN)
            {
                return Merchant_Handler.getQuestMerchantBB();
            }
            return player.getGlobalBoundingBox();
        }

        public static BoundingBox getBoundingBox()
        {
            return (player.getGlobalBoundingBox());
        }

        /// <summary>
        /// Casts the mouse ray onto the ground plane and finds the tile under it. Tile highlight
        /// status changes only when the hovered tile changes. When the ray hits no tile, the
        /// previous tile and ground point are kept.
        /// </summary>
        private static void calculatePath()
        {
            mouseRay = CalculateCursorRay(new Microsoft.Xna.Framework.Vector2(currentMouseState.X, currentMouseState.Y));

            Microsoft.Xna.Framework.Vector3 planepos = getMousePosition();
            int val = Grid.TilePointCollision(planepos);
            if (val != -1)
            {
                if (val != mouseOverTileID)
                {
                    Grid.setTileStatus(mouseOverTileID, TileStatus.NONE);
                    Grid.setTileStatus(val, TileStatus.MOUSE);
                    mouseOverTileID = val;
                }
                mousePosition = planepos;
            }
        }

        public static int getMouseOverTileID()
        {
            return mouseOverTileID;
        }

        /// <summary>
        /// Unprojects the mouse at depth 0 and depth 1, which lie on the near and far planes, and
        /// normalises the difference to get a world ray through the cursor. It uses the VIEW stored
        /// by the latest Update.
        /// </summary>
        private static Ray CalculateCursorRay(Vector2 mousePosition)
        {
            var normalizedMousePosition = new Vector2(mousePosition.X, mousePosition.Y);
            var rayStartScreen = new Vector3(normalizedMousePosition, 0f);
            var rayEndScreen = new Vector3(normalizedMousePosition, 1f);

            var rayStartWorld = DEVICE.Viewport.Unproject(rayStartScreen, PROJECTION, VIEW,
                                                          Matrix.Identity);
            var rayEndWorld = DEVICE.Viewport.Unproject(rayEndScreen, PROJECTION, VIEW,
                                                        Matrix.Identity);

            var rayDirection = rayEndWorld - rayStartWorld;
            rayDirection.Normalize();

            return new Ray(rayStartWorld, rayDirection);
        }

        /// <summary>
        /// The 3D cursor flag is drawn only while the pointer is off the HUD and screens, matching
        /// when world clicks are accepted.
        /// </summary>
        public static void draw()
        {
            player.Draw(Graphics_Settings.ShaderTechnique);
            player.DrawHealthBar();
            if (!DrawCursor)
            {
                DrawFlag();
            }

            pickUps.Draw();            
        }

        /// <summary>
        /// Draws the dock menu. For the dockpoint menu with menu1 named "null", the menu is drawn
        /// with drawCursor false and then DrawCursor is called with false.
        /// </summary>
        public static void DrawMenu()
        {
            if (menu != null)
            {
                drawCursor = true;
                if (menu.getMenuName() == "dockpoint menu" && menu.getMenu1Name() == "null")
                    drawCursor = false;
                menu.Draw(drawCursor);
                if (!drawCursor)
                    menu.DrawCursor(drawCursor);
            }
               
        }

        /// <summary>
        /// Draws the first open screen in a fixed priority order. Opening the world map also slides
        /// the minimap out of sight. The random dialogue counts down once per call, so 500 calls
        /// show it 500 times.
        /// </summary>
        public static void DrawScreen()
        {
            // screens inherits from hud so will draw that too....
            if (DrawInventory)
            {
                Inventory.Draw(); 
            }
            else if (DrawArmoury)
            {
                Armoury.Draw();
            }
            else if (DrawAlchemy)
            {
                Alchemy.Draw();
            }
            else if (DrawWorldMap)
            {
                World_Map.Draw();
                if (MinimapPosition.Y > 0)
                    MinimapPosition.Y -= 300;
            }
            else if (DrawQuestJournal)
            {
                Quests.Draw(ref spriteBatch, ref spriteFont);
            }
            else if (DrawSaveScreen)
            {
                SaveScreen.Draw();
            }
            else if (DrawTrophyScreen)
            {
                TrophiesScreen.DrawMenu();
            }

            if(drawRandomDialogue == true)
            {
                Dialogue_Handler.DrawRandomDialogue();
                drawRandomDialogueCounter--;
                if(drawRandomDialogueCounter <= 0)
                {                  
                    drawRandomDialogueCounter = 0;
                    drawRandomDialogue = false;
                }
            }                        
        }

        /// <summary>
        /// Draws the 3D particles and projectiles of the ship, pickups and Alchemy, and then the
        /// floating text and side-quest icon.
        /// </summary>
        public static void DrawParticlesAndProjectiles()
        {
            player.drawParticles();
            player.drawProjectiles();
            pickUps.DrawParticles();
            Alchemy.DrawParticles();
            DrawMessage();
        }

        #region My Stuff
        /// <summary>
        /// Starts floating text 60 units above the ship. Type 1 picks the green reward colour and
        /// type 2 the red warning colour; any other type keeps the previous colour.
        /// </summary>
        public static void setMessage(string newMessage, int messageType)
        {
            message = newMessage;
            textPosition = player.getPosition();
            textPosition.Y += 60f;
            if (messageType == 1)
            {
                MessageColor = new Color(29, 67, 4);
            }
            else if (messageType == 2)
            {
                MessageColor = new Color(140, 5, 31);
            }
        }
        
        /// <summary>
        /// Each call raises the text 0.25 units while it follows the ship in X and Z. Starting from
        /// 60, it is drawn 160 times and cleared on the 161st call, when Y passes 100.
        /// </summary>
        private static void DrawMessage()
        {
            if (message != null)
            {
                Vector3 tmp = player.getPosition();
                textPosition.X = tmp.X;
                textPosition.Y += 0.25f;
                textPosition.Z = tmp.Z;

                if (textPosition.Y > 100f)
                {
                    message = null;
                    return;
                }
                
                // A constrained billboard keeps the text facing the camera. SpriteBatch then draws
                // through basicEffect, so the 2D text appears in the 3D scene, centred and at
                // quarter scale.
                basicEffect.World = Matrix.CreateConstrainedBillboard(textPosition, Camera.Position, Vector3.Down, null, null);                   
                basicEffect.View = VIEW;
                basicEffect.Projection = PROJECTION;

                textOrigin = spriteFont.MeasureString(message) / 2;               
                basicEffect.DiffuseColor = MessageColor.ToVector3();

                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, basicEffect);
                spriteBatch.DrawString(spriteFont, message, Vector2.Zero, Color.White, 0f, textOrigin, 0.25f, SpriteEffects.None, 0f);                             
                spriteBatch.End();                
            }

            // Floats the side-quest icon over the nearby dock whenever a dock is close and a side
            // quest is available.
            if(Ports.closeDockIndex != -1 && Quests.checkSideQuestAvailability() == true)
            {               
                basicEffect.World = Matrix.CreateScale(0.5f) * 
                                Matrix.CreateBillboard(Ports.getCloseDockPosition(), 
                                Camera.Position, Vector3.Down, null);                
                basicEffect.View = VIEW;
                basicEffect.Projection = PROJECTION;

                basicEffect.DiffuseColor = Color.White.ToVector3();

                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, basicEffect);
                spriteBatch.Draw(sideQuestIcon, Vector2.Zero, Color.White); 
                spriteBatch.End();           
            }                        
        }

        /// <summary>
        /// Draws the move decal at the last clicked tile, reading depth without writing it and with
        /// culling off, and then draws the robot's own decals. These device states are left set
        /// after it returns.
        /// </summary>
        public static void drawDecals()
        {            
            DEVICE.BlendState = decalBlendState;
            DEVICE.DepthStencilState = DepthStencilState.DepthRead;
            DEVICE.RasterizerState = decalRasterState;

            var mat = Matrix.CreateTranslation(DecalPositions);

            foreach (ModelMesh mesh in DecalPlane.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.LightingEnabled = false;
                    effect.World = mat;
                    effect.View = VIEW;
                    effect.Projection = PROJECTION;
                    effect.TextureEnabled = true;
                    effect.Texture = DecalTexture;
                }
                mesh.Draw();
            }           
            player.drawDecals();
        }

        public static void setDefenceUpgrade()
        {
            defenceUpgrade = true;
        }
        #endregion

        /// <summary>
        /// Applies a health change to the ship. The defence upgrade halves it: -10 becomes -5.
        /// MAGIC.Magic11 blocks it entirely, and MAGIC.Magic12 flips its sign, so a -5 hit heals 5.
        /// </summary>
        public static void setHealth(float inc)
        {            
            if (defenceUpgrade == true)
            {
                inc /= 2f;
            }
            if (inc != 0f && Invulnerable == false)
            {
                if (negateWhenHit == false)
                {
                    player.setHealth_increment(inc);
                }
                else
                {
                    player.setHealth_increment(-inc);
                }
            }
        }

        /// <summary>
        /// Current health of exactly 0 also counts as dead.
        /// </summary>
        public static bool checkIfPlayerDied()
        {
            if (player.getCurrentHealth() <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The plane has normal Up and distance 0.01, which places the ground at Y = -0.01.
        /// Intersects returns null when the ray is parallel to or points away from it, and then the
        /// last hit distance is reused.
        /// </summary>
        private static Vector3 getMousePosition()
        {
            Plane groundplane = new Plane(Vector3.Up, 0.01f);
            float?	val = mouseRay.Intersects(groundplane);
            if (val != null)
            {
                distance = (float)val;
            }
            return mouseRay.Position + (mouseRay.Direction * distance);
        }

        public static float getRotY()
        {
            return (player.getRootRotY());
        }

        /// <summary>
        /// Draws the first mesh of the cursor model at the ground point under the mouse, half
        /// transparent and with full emissive colour.
        /// </summary>
        public static void DrawFlag()
        {
            
            Matrix translation = Matrix.CreateTranslation(mousePosition);
            ModelMesh mesh = cursor.Meshes[0];
            foreach (BasicEffect effect in mesh.Effects)
            {
                effect.EnableDefaultLighting();
                effect.PreferPerPixelLighting = true;
                effect.DirectionalLight0.SpecularColor = new Vector3(1f);
                effect.DirectionalLight1.SpecularColor = new Vector3(1f);
                effect.DirectionalLight2.SpecularColor = new Vector3(1f);
                effect.EmissiveColor = new Vector3(1.0f);
                effect.DiffuseColor = new Vector3(1.0f);
                effect.SpecularColor = new Vector3(1f);
                effect.TextureEnabled = true;
                effect.Texture = cursorTexture;
                effect.Alpha = 0.5f;
                effect.World = translation;
                effect.View = VIEW;
                effect.Projection = PROJECTION;
            }
            mesh.Draw();
        }

        /// <summary>
        /// Sets a destination, plans a path, and switches the ship and robot to moving.
        /// stateManager then steps along the path until moveAI reports arrival.
        /// </summary>
        public static void setStatus2Move(int destinationTile)
        {   
            status = SHIPSTATUS.MOVING;
            player.SetDestinationTile(destinationTile);
            player.calculatePath();
            player.setAIStatus("move");
        }

        /// <summary>
        /// Sends the ship to the dock point. Trophy 8 unlocks if current health still equals the
        /// value recorded when the ship last undocked with enemies present, meaning no damage was
        /// taken since.
        /// </summary>
        public static void setStatusDocking(int destinationTile)
        {
            status = SHIPSTATUS.DOCKING;
            player.SetDestinationTile(destinationTile);
            player.calculatePath();
            player.setAIStatus("move");
            if(player.getCurrentHealth() == healthWhileUndocking)
            {
                // trophy number 8 – docking esteem...
                TrophiesScreen.unlockTrophy(8);
            }
        }

        /// <summary>
        /// Pauses all sounds, opens the dock menu, and plays the docked ambience. From here on
        /// handleInput is skipped and stateManager drives the menu.
        /// </summary>
        public static void setStatusDocked()
        {
            status = SHIPSTATUS.DOCKED;
            Sound_Handler.PauseAll();            
            menu = new Menu_Manager("dockpoint menu");            
            Sound_Handler.Play("Ambient_Docked", SoundEmitterType.player, 1, Vector3.Zero);
        }

        /// <summary>
        /// Stops the docked ambience, resumes the paused sounds and starts turning away from the
        /// dock. With enemies present, it records current health for the trophy check in
        /// setStatusDocking.
        /// </summary>
        public static void setStatus2Undocking(int destinationTile)
        {
            Sound_Handler.stopALLBackgroundSounds();
            Sound_Handler.Stop("Ambient_Docked", AudioStopOptions.Immediate, 1, SoundEmitterType.ambient);            
            Sound_Handler.ResumeAll();
            status = SHIPSTATUS.UNDOCKING;
            drawRandomDialogue = false;
            drawRandomDialogueCounter = 0;

            if (EnemyManager.getNumberOfEnemies() > 0)
            {
                healthWhileUndocking = player.getCurrentHealth();
            }
            else
            {
                healthWhileUndocking = -1;
            }
        }

        /// <summary>
        /// Chooses the target for one shot. Cannon 10's list comes first; a new mouse target is
        /// taken only when no repeats are pending or no target exists yet, so repeat shots of
        /// cannons 7 and 12 reuse the first target without clearing playedSound. It then either
        /// enters the firing state or restarts the attack animation at once.
        /// </summary>
        public static void setStatus2LaunchCannon()
        {
            if (eneInRange != null)
            {
                TargetTile = eneInRange[currEnemyInRange];
                playedSound = "";
                TargetPostion = Grid.getTilePosition(TargetTile);
                currEnemyInRange++;
                // After the last list entry, the list and counters are cleared so later shots go
                // back to mouse targeting.
                if (currEnemyInRange > eneInRange.Length - 1)
                {                   
                    currEnemyInRange = -1;
                    CannonRepeatCount = 0;
                    eneInRange = null;
                }

            }
            else if (CannonRepeatCount == 0 || TargetTile == -1)
            {
               
                TargetTile = mouseOverTileID;
                TargetPostion = mousePosition;
                playedSound = "";
                
                // A ground point of exactly zero is replaced with the hovered tile's centre.
                if (TargetPostion == Vector3.Zero)
                {
                    TargetPostion =  Grid.getTilePosition(TargetTile);
                }
            }
          
            
            calculateOrientation();
            
            
            // On the first shot, stateManager starts the attack on the next Update. If already
            // firing, the animation restarts immediately.
            if (status != SHIPSTATUS.FIRING_CANON)
            {
                status = SHIPSTATUS.FIRING_CANON;
            }
            else
            {
                LaunchAttack("attack", true);
            }
           
        }

        /// <summary>
        /// Measures the signed angle in the XZ plane between the ship's forward vector and the
        /// target. Within ±30° the target is to the front, from -30° to -170° to the right, and
        /// from 30° to 170° to the left. A target further behind leaves the orientation at NONE. A
        /// destination tile other than -1 picks the moving variant.
        /// </summary>
        public static void calculateOrientation()
        {            
            orientation = ORIENTATION.NONE;
            int destTile = player.getDestinationTile();
            if (TargetTile != -1)
            {

                Vector3 targetPos = Grid.getTilePosition(TargetTile);
                Vector3 robotPos = player.getPosition();
                Vector3 robotForward = player.getForward();
                robotForward.Normalize();
                Vector2 robotForworad2 = new Vector2(robotForward.X, robotForward.Z);

                Vector3 RobotToTarget = targetPos - robotPos;
                RobotToTarget.Normalize();
                Vector2 RobotToTarget2 = new Vector2(RobotToTarget.X, RobotToTarget.Z);

                float val = (float)Math.Acos(Vector2.Dot(robotForworad2, RobotToTarget2));
                if (Math.Abs(val) < 0.0001) val = 0;
                // For example, a forward of (0,1) and a target direction of (1,0) give acos 0 =
                // 90°, and signal returns +1, so the result is +90° and the target is on the LEFT.
                val *= signal(robotForworad2, RobotToTarget2);
                val = MathHelper.ToDegrees(val);

                // to avoid double booking.. please have a otherwise condition(else) 
                // next time. 
                if (val <= 30 && val >= -30)
                {
                    if (destTile != -1)
                        orientation = ORIENTATION.FRONT_MOVE;
                    else
                        orientation = ORIENTATION.FRONT;
                }

                if ((orientation == ORIENTATION.NONE) && (val < -30 && val > -170))
                {
                    if (destTile != -1)
                        orientation = ORIENTATION.RIGHT_MOVE;
                    else
                        orientation = ORIENTATION.RIGHT;
                }

                if ((orientation == ORIENTATION.NONE) && (val > 30 && val < 170))
                {
                    if (destTile != -1)
                        orientation = ORIENTATION.LEFT_MOVE;
                    else
                        orientation = ORIENTATION.LEFT;
                }
            }
        }

        /// <summary>
        /// Returns the sign of the 2D cross product of v1 and v2. A product of exactly zero returns
        /// -1.
        /// </summary>
        private static int signal(Vector2 v1, Vector2 v2)
        {
            // cross product
            if ((v1.Y * v2.X) - (v2.Y * v1.X) > 0)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Builds the attack animation name from the orientation: "attack" plus "l", "r", "f",
        /// "fm", "lm" or "rm". It plays the cannon sound and spends one round only on the first
        /// frame of a shot, guarded by playedSound. With no orientation it plays nothing and spends
        /// nothing.
        /// </summary>
        public static void LaunchAttack(string AnimationName, bool restartFlag)
        {
            if (TargetTile != -1)
            {
                string strAnim = AnimationName;
                if (orientation == ORIENTATION.LEFT)
                {
                    strAnim = strAnim + "l";
                }
                else if (orientation == ORIENTATION.RIGHT)
                {
                    strAnim = strAnim + "r";
                }
                else if (orientation == ORIENTATION.FRONT)
                {
                    strAnim = strAnim + "f";
                }
                else if (orientation == ORIENTATION.FRONT_MOVE)
                {
                    strAnim = strAnim + "fm";
                }
                else if (orientation == ORIENTATION.LEFT_MOVE)
                {
                    strAnim = strAnim + "lm";
                }
                else if (orientation == ORIENTATION.RIGHT_MOVE)
                {
                    strAnim = strAnim + "rm";
                }

                // Keeps the ship following its path while it fires.
                player.moveAI(true);

                if (orientation != ORIENTATION.NONE)
                {
                    if (restartFlag == true)
                    {
                        player.restartAnimation();
                    }
                    else
                    {
                        player.setAIStatus(strAnim);
                    }

                    // Audio management....
                    if (playedSound == "")
                    {
                        // The sound name is built from the cannon number; for example, cannon 3
                        // plays "Default_Cannon3".
                        playedSound = "Default_Cannon" + CurrentCannon.ToString();
                        Sound_Handler.Play(playedSound, SoundEmitterType.player, WorldID, Camera.Position);

                        Armoury.DeductCountFromFiring((int)CurrentCannon);
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws the main HUD in HUD space, then the minimap in its own transform, then the 2D
        /// cursor in screen space. Slot X positions step by 56 from 1 (1, 57, 113, 169), which
        /// matches the cannon hit rectangles. The first magic slot lands at 245 only when the
        /// dividing bar is 14 wide, and the first button icon at 859 only when the scroll is 382
        /// wide.
        /// </summary>
        public static void DrawHUD()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, global2DTransformationHUD);

            spriteBatch.Draw(hud_cannonText, new Vector2(65, 610), Color.White);
            spriteBatch.Draw(hud_magicText, new Vector2(260, 600), Color.White);
            spriteBatch.Draw(hud_menuText, new Vector2(985, 610), Color.White);

           
            Vector2 hudBGPosition = new Vector2(1, 650);
            for(int i=0;i<4;i++)
            {
                spriteBatch.Draw(HUDBG_CannonSlots, hudBGPosition, Color.White); 
                hudBGPosition.X +=    56;
            }
            
            // The loop leaves X at 225, so the bar is drawn at 232, resting on the bottom screen
            // edge.
            spriteBatch.Draw(HUDBG_DividingBar, new Vector2(hudBGPosition.X + 7,
                                Graphics_Settings.DefaultscreenHeight - HUDBG_DividingBar.Height), Color.White);

            hudBGPosition.X += HUDBG_DividingBar.Width + 6;
            for (int i = 0; i < 4; i++)
            {
                spriteBatch.Draw(HUDBG_AmmoSlots, hudBGPosition, Color.White); hudBGPosition.X += 56;
            }         
            
            spriteBatch.Draw(HUDBG_Scroll , new Vector2(hudBGPosition.X,
                         Graphics_Settings.DefaultscreenHeight - HUDBG_Scroll.Height), Color.White);

            if (Ports.closeDockIndex != -1 && status != SHIPSTATUS.DOCKING && status != SHIPSTATUS.DOCKED)
            {
                spriteBatch.DrawString(spriteFont, "Press LEFT SHIFT to dock", new Vector2(510, 600), Color.Black);
            }
            if (status == SHIPSTATUS.DOCKING)
            {
                spriteBatch.DrawString(spriteFont, "Ship is docking", new Vector2(510, 600), Color.Black);
            }

            spriteBatch.DrawString(spriteFont, "Quest: ", new Vector2(520, 630), Color.Black);
            spriteBatch.DrawString(spriteFont, Quests.getQuestDescriptions(), new Vector2(580, 630), Color.Red);
            
            spriteBatch.DrawString(spriteFont, HUDString, new Vector2(505, 575), Color.Black);
            
            spriteBatch.DrawString(spriteFont, GoldCoins.ToString(), HUD_goldDrawPos, Color.Black);
            spriteBatch.DrawString(spriteFont, XP.ToString(), HUD_XPDrawPos, Color.Black);

            hudBGPosition.X += HUDBG_Scroll.Width;
            Vector2 btnHudPoint = hudBGPosition;

            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            // Each button icon sits 8 right and 7 down inside its 52-wide slot, which gives icons
            // at Y 657 like the hit rectangles.
            btnHudPoint.X += 8;btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_weapons, btnHudPoint, Color.White);

            hudBGPosition.X += 52;btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_magic, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_quest, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_Inventory, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_map, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_save, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudBtn_trophy, btnHudPoint, Color.White);

            hudBGPosition.X += 52; btnHudPoint = hudBGPosition;
            spriteBatch.Draw(HUDBG_ButtonsSlots, hudBGPosition, Color.White);
            btnHudPoint.X += 8; btnHudPoint.Y += 7;
            spriteBatch.Draw(hudbtn_menu, btnHudPoint, Color.White);            

            if(unlockNotificationTexture!=null)
            {
                // The Color float constructor clamps to 0 to 1, so the banner stays fully opaque
                // until its timer drops below 1 and then fades.
                spriteBatch.Draw(unlockNotificationTexture, new Vector2(490, 285), new Color(unlockNotificationTimer, unlockNotificationTimer, unlockNotificationTimer, unlockNotificationTimer));
            }

            Armoury.DrawHUD(ref spriteBatch, ref spriteFont);
            Alchemy.DrawHUD(ref spriteBatch, ref spriteFont);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, global2DTransformationHUD1);
            spriteBatch.Draw(MinimapButton, MinimapButtonPos, new Color(255, 255, 255, 192));
            if (MinimapPosition.Y > 0)
            {
                spriteBatch.Draw(Minimap, MinimapPosition, new Color(255, 255, 255, 192));

                Vector3 robotPos = getPosition();
                // World X maps to the minimap's vertical axis, flipped, and world Z to its
                // horizontal axis. For example, with levelRec at (1000,40) and 280 square, a
                // quarter of the X span and half of the Z span give Y = 40 - 70 + 280 = 250 and X
                // = 1000 + 140 = 1140.
                hudBGPosition.Y = levelRec.Y - ((robotPos.X - levelMinPosition.X) / xValue) * levelRec.Width;
                hudBGPosition.Y = hudBGPosition.Y + levelRec.Width;
                hudBGPosition.X = levelRec.X + ((robotPos.Z - levelMinPosition.Z) / zValue) * levelRec.Height;
                Rectangle playerDotPos = new Rectangle((int)hudBGPosition.X, (int)hudBGPosition.Y, MinimapPointer.Width, MinimapPointer.Height);
                spriteBatch.Draw(MinimapPointer, playerDotPos, null, Color.White, camDir, new Vector2(MinimapPointer.Width / 2, MinimapPointer.Height / 2), SpriteEffects.None, 0);
                
            }
            spriteBatch.End();
            if (DrawCursor)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);
                // Only the transformed size is used; the position is reset to the raw mouse point
                // because this batch draws untransformed.
                Rectangle hudRectan = CalculateBoundingRectangle(new Rectangle(currentMouseState.X, currentMouseState.Y,
                                                Menu_System.MenuCursor.Width, Menu_System.MenuCursor.Height), ref global2DTransformationHUD);
                hudRectan.X = currentMouseState.X;
                hudRectan.Y = currentMouseState.Y;
                spriteBatch.Draw(Menu_System.MenuCursor, hudRectan, Color.White);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Transforms all four corners and returns the axis-aligned box around them. This gives
        /// screen-space hit areas that match sprites drawn under a scaled or offset HUD matrix. For
        /// a pure 0.5 scale, (100,100,50,50) becomes (50,50,25,25).
        /// </summary>
        private static Rectangle CalculateBoundingRectangle(Rectangle rectangle, ref Matrix HUDTransformation)
        {
            Vector2 leftTop = new Vector2(rectangle.Left, rectangle.Top);
            Vector2 rightTop = new Vector2(rectangle.Right, rectangle.Top);
            Vector2 leftBottom = new Vector2(rectangle.Left, rectangle.Bottom);
            Vector2 rightBottom = new Vector2(rectangle.Right, rectangle.Bottom);

            Vector2.Transform(ref leftTop, ref HUDTransformation, out leftTop);
            Vector2.Transform(ref rightTop, ref HUDTransformation, out rightTop);
            Vector2.Transform(ref leftBottom, ref HUDTransformation, out leftBottom);
            Vector2.Transform(ref rightBottom, ref HUDTransformation, out rightBottom);

            Vector2 min = Vector2.Min(Vector2.Min(leftTop, rightTop),
                                      Vector2.Min(leftBottom, rightBottom));
            Vector2 max = Vector2.Max(Vector2.Max(leftTop, rightTop),
                                      Vector2.Max(leftBottom, rightBottom));

            return new Rectangle((int)min.X, (int)min.Y,
                                 (int)(max.X - min.X), (int)(max.Y - min.Y));
        }
    }
}
