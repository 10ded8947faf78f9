using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PhantasmLib
{
    public class Menu_Manager
    {
        static int intVar1 = -1;
        static int intVar2 = -1;
        static string string1 = "", string2 = "0", string3 = "0";
        static bool boolVar1, boolVar2;
        string menuName;

        public static void StaticInit(GraphicsDevice device, ContentManager content, Matrix transform) { }
        public static void setGlobal2DTransform(ref Matrix transform) { }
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

        public Menu_Manager(string name) { menuName = name; }
        public string Update(ref GameStates state) { return "NULL"; }
        public void Draw(bool drawCursor) { }
        public void DrawCursor(bool b) { }
        public void LoadSettings() { }
        public string getMenuName() { return menuName; }
        public string getMenu1Name() { return "null"; }
        public void disableButton(int group, int index) { }
        public void enableButton(int group, int index) { }
        public void invisibleButton(int group, int index) { }
        public void setTextBoxTextID(string id, string text) { }
        public string getTextBoxTextID(string id) { return ""; }
        public void setTextBoxColorID(string id, Color color) { }
        public void setTextboxMaxValue(short value, string id) { }
        public void setTextboxMinValue(short value, string id) { }
        public bool isMouseONMenu() { return false; }
        public Vector2 getBGPosition() { return Vector2.Zero; }
        public int getLevelID() { return -1; }
        public void resetLevelID() { }
        public void DrawSpecialTexture(ref Texture2D texture, ref Vector2 position, ref float rotation) { }
    }
}
