/*
 * A manager holds a base menu and at most one overlay opened over it. Button lookups, hit tests
 * and clicks go only to the top menu, while text lookups search the overlay first and then the
 * base. Update maps the mouse into design space with the inverse of the shared 2D transform and
 * detects the press edge of the left button. handleInput then runs the clicked button's actions
 * and returns a command string to the caller. The sprite batch, font, textures, transform and the
 * int, string and bool variables are static and shared by every instance. The caller reads the
 * outcome of actions such as buy, sell, int1 and string1 through the static getters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PhantasmLib
{
    // menus from Content/Menu/<name>.txt, one element a line "kind|key|x|y|w|h|text|action" (1280x720 design space);
    // kind background, button (key: group) or text (key: id); actions joined by ';' (see DoAction)
    public class Menu_Manager
    {
        /// <summary>
        /// This value is reset to -1 by the constructor and by every handleInput call, so
        /// getIntVar1 returns an "int1" value only on the frame of the click that set it.
        /// </summary>
        static int intVar1 = -1;
        /// <summary>
        /// Unlike intVar1, handleInput never clears this value, so it persists until the next
        /// "int2" action or setIntVar2.
        /// </summary>
        static int intVar2 = -1;
        /// <summary>
        /// A buy or sell action fills all three strings: item name, quantity and price, in that
        /// order.
        /// </summary>
        static string string1 = "", string2 = "0", string3 = "0";
        /// <summary>
        /// boolVar1 is true only on the frame a buy or sell ran, because handleInput clears it each
        /// call. boolVar2 records whether that was a buy (true) or a sell, and it persists.
        /// </summary>
        static bool boolVar1, boolVar2;
        /// <summary>
        /// The transform maps the design space to the screen: Draw passes it to the sprite batch,
        /// and ToDesign inverts it to place the mouse.
        /// </summary>
        static Matrix transform = Matrix.Identity;
        static SpriteBatch spriteBatch;
        static SpriteFont font;
        /// <summary>
        /// The 1x1 white pixel is stretched and tinted to draw solid rectangles: the overlay
        /// dimming, the hover frame and light backgrounds.
        /// </summary>
        static Texture2D backgroundTexture, buttonTexture, pixel;
        /// <summary>
        /// "setting:res" steps through this order and wraps at both ends.
        /// </summary>
        static readonly string[] resolutions = { "800x600", "1024x576", "1024x768", "1280x720", "1366x768", "1600x900", "1920x1080" };

        class Element
        {
            /// <summary>
            /// Group is parsed from the key only for buttons, and text elements keep 0.
            /// </summary>
            public int Group;
            public string Id;
            public Rectangle Rect;
            public string Text;
            public string Action;
            public Color Color = Color.White;
            public bool Disabled, Invisible;
            /// <summary>
            /// The bounds used by Clamp for the "add" and "max" actions and by
            /// setTextboxMin/MaxValue start at 0 to 32767.
            /// </summary>
            public short Min = 0, Max = short.MaxValue;
        }

        class Menu
        {
            public string Name;
            /// <summary>
            /// This is the area drawn behind the menu and tested by isMouseONMenu. It stays an
            /// empty rectangle if the file has no background line.
            /// </summary>
            public Rectangle Background;
            public string Title = "";
            public bool Light;
            public List<Element> Buttons = new List<Element>();
            public List<Element> Texts = new List<Element>();
        }

        Menu menu0;
        Menu overlay;
        /// <summary>
        /// A value of -1 means no level has been chosen. The "level" action sets it, and
        /// resetLevelID clears it back.
        /// </summary>
        int levelID = -1;
        MouseState oldMouse;
        /// <summary>
        /// This holds the last design-space point given to handleInput, and DrawMenu uses it for
        /// the hover highlight.
        /// </summary>
        Vector2 mousePosition;

        /// <summary>
        /// Call this once after the device exists and before any Draw. Until then spriteBatch is
        /// null and the draw methods return without drawing. It also loads the shared cursor into
        /// Menu_System.
        /// </summary>
        public static void StaticInit(GraphicsDevice device, ContentManager content, Matrix transform2D)
        {
            transform = transform2D;
            spriteBatch = new SpriteBatch(device);
            pixel = new Texture2D(device, 1, 1);
            pixel.SetData(new Color[] { Color.White });
            font = content.Load<SpriteFont>("Font/menu");
            backgroundTexture = content.Load<Texture2D>("Menu/Textures/background");
            buttonTexture = content.Load<Texture2D>("Menu/Textures/button");
            Menu_System.MenuCursor = content.Load<Texture2D>("Menu/Textures/cursor");
        }
        /// <summary>
        /// This replaces the transform used both for drawing and for mapping mouse coordinates, so
        /// the two stay consistent.
        /// </summary>
        public static void setGlobal2DTransform(ref Matrix transform2D) { transform = transform2D; }
        public static void setSringList1MaxCount(int count) { }
        public static void setIntList1MaxCount(int count) { }
        public static void setSringList2MaxCount(int count) { }
        public static void clearIntList1() { }
        public static void clearStringList1() { }
        public static void clearStringList2() { }
        public static void setIntVar1(int value) { intVar1 = value; }
        public static int getIntVar1() { return intVar1; }
        public static void setIntVar2(int value) { intVar2 = value; }
        public static int getIntVar2() { return intVar2; }
        public static void setStringVar1(string value) { string1 = value; }
        public static string getString1() { return string1; }
        public static string getString2() { return string2; }
        public static string getString3() { return string3; }
        public static bool getBoolVar1() { return boolVar1; }
        public static bool getBoolVar2() { return boolVar2; }

        public Menu_Manager(string name)
        {
            menu0 = LoadMenu(name);
            intVar1 = -1;
            // The previous state starts with the left button pressed. A button still held down
            // from the click that created this menu therefore is not read as a new click, and the
            // first click needs a release first.
            oldMouse = new MouseState(0, 0, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// The file is read from Content/Menu beside the executable and reparsed on every open, so
        /// edits to an element are lost when its menu is loaded again. A missing file throws.
        /// </summary>
        static Menu LoadMenu(string name)
        {
            Menu menu = new Menu();
            menu.Name = name;
            string path = Path.Combine(AppContext.BaseDirectory, "Content", "Menu", name + ".txt");
            foreach (string line in File.ReadAllLines(path))
            {
                // Only lines that begin with '#' in the first column are skipped as comments,
                // because the test runs on the untrimmed line.
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // Every element line needs at least six fields or indexing throws. Text and action
                // are optional. Since fields are split on '|', the text cannot contain one.
                string[] f = line.Split('|');
                Element e = new Element();
                e.Id = f[1];
                e.Rect = new Rectangle(int.Parse(f[2], CultureInfo.InvariantCulture), int.Parse(f[3], CultureInfo.InvariantCulture),
                    int.Parse(f[4], CultureInfo.InvariantCulture), int.Parse(f[5], CultureInfo.InvariantCulture));
                e.Text = f.Length > 6 ? f[6] : "";
                e.Action = f.Length > 7 ? f[7] : "";
                // When several background lines exist the last one wins. Its text becomes the
                // title, and the action "light" switches the menu to the flat light style.
                if (f[0] == "background")
                {
                    menu.Background = e.Rect;
                    menu.Title = e.Text;
                    menu.Light = e.Action == "light";
                }
                else if (f[0] == "button")
                {
                    // A button's key must be an integer, or int.Parse throws FormatException.
                    e.Group = int.Parse(f[1], CultureInfo.InvariantCulture);
                    menu.Buttons.Add(e);
                }
                else
                {
                    // Any kind other than background or button becomes a text element. Its colour
                    // depends on Light as parsed so far, so a text placed above the background
                    // line stays white.
                    e.Color = menu.Light ? Color.Black : Color.White;
                    menu.Texts.Add(e);
                }
            }
            return menu;
        }

        Menu Top()
        {
            if (overlay != null)
            {
                return overlay;
            }
            return menu0;
        }

        /// <summary>
        /// The index counts only buttons of the given group, in file order, because i++ runs only
        /// when the group matches. With groups 0, 1, 0, FindButton(0, 1) returns the third button.
        /// </summary>
        Element FindButton(int group, int index)
        {
            int i = 0;
            foreach (Element b in Top().Buttons)
            {
                if (b.Group == group && i++ == index)
                {
                    return b;
                }
            }
            return null;
        }

        Element FindText(string id)
        {
            // The overlay is searched first, so an overlay text shadows a base text with the same
            // id.
            foreach (Menu m in new Menu[] { overlay, menu0 })
            {
                if (m != null)
                {
                    foreach (Element t in m.Texts)
                    {
                        if (t.Id == id)
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }

        Element ButtonAt(Vector2 point)
        {
            // When rectangles overlap, the first button in file order wins. Disabled and invisible
            // buttons can be neither hovered nor clicked.
            foreach (Element b in Top().Buttons)
            {
                if (!b.Disabled && !b.Invisible && b.Rect.Contains(point))
                {
                    return b;
                }
            }
            return null;
        }

        static Vector2 ToDesign(int x, int y)
        {
            // If the transform scales by 1.5 (1280x720 shown at 1920x1080), screen (960, 540) maps
            // to design point (640, 360).
            return Vector2.Transform(new Vector2(x, y), Matrix.Invert(transform));
        }

        public string Update(ref GameStates state)
        {
            MouseState mouse = Mouse.GetState();
            // A click is the press edge: it is true only on the frame the button goes down, not
            // while it is held.
            bool click = mouse.LeftButton == ButtonState.Pressed && oldMouse.LeftButton == ButtonState.Released;
            oldMouse = mouse;
            return handleInput(ToDesign(mouse.X, mouse.Y), click);
        }

        /// <summary>One frame of input at a design-space point; Update feeds it the mouse.</summary>
        internal string handleInput(Vector2 point, bool click)
        {
            // The point is stored even without a click so that hover highlighting follows the
            // mouse.
            mousePosition = point;
            boolVar1 = false;
            intVar1 = -1;
            Element button = ButtonAt(point);
            if (!click || button == null)
            {
                return "NULL";
            }
            string result = "NULL";
            // The actions run left to right, and the last result other than "NULL" is returned.
            // For "int1:3;open:Shop" it sets intVar1 to 3 and returns "Shop". An empty action
            // string reaches the default case and yields "NULL".
            foreach (string action in button.Action.Split(';'))
            {
                string r = DoAction(action.Trim(), button);
                if (r != "NULL")
                {
                    result = r;
                }
            }
            return result;
        }

        string DoAction(string action, Element button)
        {
            // Every case except close, buy, sell and apply reads a[1], so a missing argument
            // throws IndexOutOfRangeException.
            string[] a = action.Split(':');
            switch (a[0])
            {
                case "close":
                    overlay = null;
                    return "CloseMenu";
                case "open":
                    // Only one overlay exists, so opening a menu replaces any overlay already
                    // shown.
                    overlay = LoadMenu(a[1]);
                    return a[1];
                case "switch":
                    overlay = null;
                    menu0 = LoadMenu(a[1]);
                    return a[1];
                case "item":
                    overlay = LoadMenu(a[1]);
                    // This runs after the overlay is loaded, and FindText searches the overlay
                    // first, so the clicked button's text lands in the new menu's "name" field.
                    setTextBoxTextID("name", button.Text);
                    return a[1];
                case "return":
                    return a[1];
                case "int1":
                    intVar1 = int.Parse(a[1], CultureInfo.InvariantCulture);
                    return "NULL";
                case "int2":
                    intVar2 = int.Parse(a[1], CultureInfo.InvariantCulture);
                    return "NULL";
                case "level":
                    levelID = int.Parse(a[1], CultureInfo.InvariantCulture);
                    return "NULL";
                case "string1":
                    string1 = a[1];
                    return "NULL";
                case "add":
                case "max":
                    {
                        // An id that matches no text leaves t null and throws here. Text that is
                        // not a number counts as 0, so "add:qty:5" on text "x" yields 5 before
                        // clamping.
                        Element t = FindText(a[1]);
                        int value;
                        int.TryParse(t.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                        Clamp(t, a[0] == "max" ? t.Max : value + int.Parse(a[2], CultureInfo.InvariantCulture));
                        return "NULL";
                    }
                case "buy":
                case "sell":
                    boolVar2 = a[0] == "buy";
                    // The fields are read before the overlay is closed. Otherwise getTextBoxTextID
                    // would fall back to the base menu and find nothing.
                    string1 = getTextBoxTextID("name");
                    string2 = getTextBoxTextID(boolVar2 ? "qty_buy" : "qty_sell");
                    string3 = getTextBoxTextID(boolVar2 ? "buy_price" : "sell_price");
                    boolVar1 = true;
                    overlay = null;
                    return "CloseMenu";
                case "setting":
                    StepSetting(a[1], int.Parse(a[2], CultureInfo.InvariantCulture));
                    return "NULL";
                case "apply":
                    // The resolution text must have the form "WxH" with integers, or parsing
                    // throws.
                    string[] size = getTextBoxTextID("resolution").Split('x');
                    Graphics_Settings.screenWidth = int.Parse(size[0], CultureInfo.InvariantCulture);
                    Graphics_Settings.screenHeight = int.Parse(size[1], CultureInfo.InvariantCulture);
                    Graphics_Settings.FullScreen = getTextBoxTextID("fullscreen") == "On";
                    Graphics_Settings.Bloom = getTextBoxTextID("bloom") == "On";
                    Graphics_Settings.BloomSetting = int.Parse(getTextBoxTextID("bloom_preset"), CultureInfo.InvariantCulture);
                    // Volumes are stored as fractions: a text of "75" becomes 0.75.
                    Graphics_Settings.VolumeBG = int.Parse(getTextBoxTextID("volume_bg"), CultureInfo.InvariantCulture) / 100f;
                    Graphics_Settings.VolumeForeground = int.Parse(getTextBoxTextID("volume_fx"), CultureInfo.InvariantCulture) / 100f;
                    Graphics_Settings.VolumeAmbient = int.Parse(getTextBoxTextID("volume_amb"), CultureInfo.InvariantCulture) / 100f;
                    Graphics_Settings.SaveSettings();
                    return "initializeGraphics";
                default:
                    return "NULL";
            }
        }

        static void Clamp(Element t, int value)
        {
            // With Min 1 and Max 10, a value of 14 becomes "10" and -3 becomes "1".
            t.Text = MathHelper.Clamp(value, t.Min, t.Max).ToString(CultureInfo.InvariantCulture);
        }

        void StepSetting(string which, int step)
        {
            switch (which)
            {
                case "res":
                    // An unknown resolution text gives index -1, which is raised to 0 and treated
                    // as the first entry.
                    int i = Math.Max(0, Array.IndexOf(resolutions, getTextBoxTextID("resolution")));
                    // Adding the array length keeps the remainder non-negative for a backward
                    // step: from index 0 with step -1, (0 - 1 + 7) % 7 = 6, which is "1920x1080".
                    setTextBoxTextID("resolution", resolutions[(i + step + resolutions.Length) % resolutions.Length]);
                    break;
                case "full":
                case "bloom":
                    string id = which == "full" ? "fullscreen" : "bloom";
                    setTextBoxTextID(id, getTextBoxTextID(id) == "On" ? "Off" : "On");
                    break;
                case "preset":
                    // The preset wraps within 0 to 7: 7 + 1 becomes 0, and 0 - 1 becomes 7.
                    setTextBoxTextID("bloom_preset", ((int.Parse(getTextBoxTextID("bloom_preset"), CultureInfo.InvariantCulture) + step + 8) % 8).ToString(CultureInfo.InvariantCulture));
                    break;
                default:
                    // Any key other than "bg" or "fx" steps the ambient volume, and every volume
                    // is clamped to 0 to 100.
                    string vol = "volume_amb";
                    if (which == "bg")
                    {
                        vol = "volume_bg";
                    }
                    else if (which == "fx")
                    {
                        vol = "volume_fx";
                    }
                    setTextBoxTextID(vol, MathHelper.Clamp(int.Parse(getTextBoxTextID(vol), CultureInfo.InvariantCulture) + step, 0, 100).ToString(CultureInfo.InvariantCulture));
                    break;
            }
        }

        /// <summary>
        /// This is the reverse of the "apply" action. It must run after the settings menu is
        /// loaded, because ids that are not found are skipped silently. Volumes are rounded, so 0.7
        /// shows as "70".
        /// </summary>
        public void LoadSettings()
        {
            setTextBoxTextID("resolution", Graphics_Settings.screenWidth.ToString(CultureInfo.InvariantCulture) + "x" + Graphics_Settings.screenHeight.ToString(CultureInfo.InvariantCulture));
            setTextBoxTextID("fullscreen", Graphics_Settings.FullScreen ? "On" : "Off");
            setTextBoxTextID("bloom", Graphics_Settings.Bloom ? "On" : "Off");
            setTextBoxTextID("bloom_preset", Graphics_Settings.BloomSetting.ToString(CultureInfo.InvariantCulture));
            setTextBoxTextID("volume_bg", ((int)Math.Round(Graphics_Settings.VolumeBG * 100)).ToString(CultureInfo.InvariantCulture));
            setTextBoxTextID("volume_fx", ((int)Math.Round(Graphics_Settings.VolumeForeground * 100)).ToString(CultureInfo.InvariantCulture));
            setTextBoxTextID("volume_amb", ((int)Math.Round(Graphics_Settings.VolumeAmbient * 100)).ToString(CultureInfo.InvariantCulture));
        }

        public void Draw(bool drawCursor)
        {
            if (spriteBatch == null)
            {
                return;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transform);
            // While an overlay is open, the base menu is drawn without hover highlighting.
            DrawMenu(menu0, overlay == null);
            if (overlay != null)
            {
                // The dimming rectangle uses the default screen size in design-space units,
                // because it is drawn through the same transform.
                spriteBatch.Draw(pixel, new Rectangle(0, 0, Graphics_Settings.DefaultscreenWidth, Graphics_Settings.DefaultscreenHeight), Color.Black * 0.5f);
                DrawMenu(overlay, true);
            }
            spriteBatch.End();
            if (drawCursor)
            {
                // The cursor is drawn after End, since DrawCursor begins its own batch.
                DrawCursor(true);
            }
        }

        void DrawMenu(Menu menu, bool active)
        {
            if (menu.Light)
            {
                spriteBatch.Draw(pixel, menu.Background, new Color(225, 210, 170));
            }
            else
            {
                spriteBatch.Draw(backgroundTexture, menu.Background, Color.White);
            }
            // The title is centred in a 36-unit strip placed 8 units below the top of the
            // background.
            DrawText(menu.Title, new Rectangle(menu.Background.X, menu.Background.Y + 8, menu.Background.Width, 36), menu.Light ? Color.Black : Color.Gold, true);
            foreach (Element t in menu.Texts)
            {
                DrawText(t.Text, t.Rect, t.Color, false);
            }
            foreach (Element b in menu.Buttons)
            {
                if (b.Invisible)
                {
                    continue;
                }
                if (active && !b.Disabled && b.Rect.Contains(mousePosition))
                {
                    Rectangle frame = b.Rect;
                    // The gold rectangle is drawn 3 units larger before the button, so only a
                    // border shows around it.
                    frame.Inflate(3, 3);
                    spriteBatch.Draw(pixel, frame, Color.Gold);
                }
                spriteBatch.Draw(buttonTexture, b.Rect, b.Disabled ? Color.DimGray : Color.White);
                DrawText(b.Text, b.Rect, b.Disabled ? Color.Gray : Color.White, true);
            }
        }

        static void DrawText(string text, Rectangle rect, Color color, bool centre)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            Vector2 size = font.MeasureString(text);
            // The scale only ever shrinks text to fit, never enlarges it: text 200 wide in a
            // rectangle 100 wide draws at 0.5.
            float scale = Math.Min(1f, Math.Min(rect.Width / size.X, rect.Height / size.Y));
            Vector2 position = new Vector2(centre ? rect.Center.X - size.X * scale / 2 : rect.X, rect.Center.Y - size.Y * scale / 2);
            spriteBatch.DrawString(font, text, position, color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        public void DrawCursor(bool b)
        {
            if (spriteBatch == null)
            {
                return;
            }
            MouseState mouse = Mouse.GetState();
            // This batch has no transform, so the cursor is placed at raw screen pixels, where the
            // mouse really is.
            spriteBatch.Begin();
            spriteBatch.Draw(Menu_System.MenuCursor, new Rectangle(mouse.X, mouse.Y, 18, 18), Color.Black);
            // The yellow square sits 2 pixels inside the black one, which leaves a black outline.
            spriteBatch.Draw(Menu_System.MenuCursor, new Rectangle(mouse.X + 2, mouse.Y + 2, 14, 14), Color.Yellow);
            spriteBatch.End();
        }

        public string getMenuName() { return menu0.Name; }
        /// <summary>
        /// This returns the literal string "null", not a null reference, when no overlay is open.
        /// </summary>
        public string getMenu1Name() { return overlay == null ? "null" : overlay.Name; }

        public void disableButton(int group, int index)
        {
            // The button lookup searches only the top menu and ignores indices that are not found.
            // A changed flag lasts until that menu is loaded again.
            Element b = FindButton(group, index);
            if (b != null)
            {
                b.Disabled = true;
            }
        }
        public void enableButton(int group, int index)
        {
            Element b = FindButton(group, index);
            if (b != null)
            {
                b.Disabled = false;
            }
        }
        public void invisibleButton(int group, int index)
        {
            Element b = FindButton(group, index);
            if (b != null)
            {
                b.Invisible = true;
            }
        }
        public void setTextBoxTextID(string id, string text)
        {
            Element t = FindText(id);
            if (t != null)
            {
                t.Text = text;
            }
        }
        public string getTextBoxTextID(string id)
        {
            Element t = FindText(id);
            return t == null ? "" : t.Text;
        }
        public void setTextBoxColorID(string id, Color color)
        {
            Element t = FindText(id);
            if (t != null)
            {
                t.Color = color;
            }
        }
        public void setTextboxMaxValue(short value, string id)
        {
            Element t = FindText(id);
            if (t != null)
            {
                t.Max = value;
                // Lowering the bound re-clamps the current text at once. Text that is not a number
                // counts as 0 before clamping.
                int current;
                int.TryParse(t.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out current);
                Clamp(t, current);
            }
        }
        public void setTextboxMinValue(short value, string id)
        {
            Element t = FindText(id);
            if (t != null)
            {
                t.Min = value;
                int current;
                int.TryParse(t.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out current);
                Clamp(t, current);
            }
        }
        public bool isMouseONMenu()
        {
            // This reads the live mouse state rather than the point last given to handleInput.
            MouseState mouse = Mouse.GetState();
            Vector2 point = ToDesign(mouse.X, mouse.Y);
            return menu0.Background.Contains(point) || (overlay != null && overlay.Background.Contains(point));
        }
        public Vector2 getBGPosition() { return new Vector2(menu0.Background.X, menu0.Background.Y); }
        public int getLevelID() { return levelID; }
        public void resetLevelID() { levelID = -1; }
        public void DrawSpecialTexture(ref Texture2D texture, ref Vector2 position, ref float rotation)
        {
            if (spriteBatch == null)
            {
                return;
            }
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transform);
            // The texture is tinted red and rotated about its own centre, so position marks its
            // middle in design space.
            spriteBatch.Draw(texture, position, null, Color.Red, rotation, new Vector2(texture.Width / 2f, texture.Height / 2f), 1f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
