using Microsoft.Xna.Framework.Content;

namespace PhantasmLib
{
    public static class Robot_Handler
    {
        public static void staticInit(ContentManager content)
        {
        }
        public static int LoadLevelRobot(string name)
        {
            return 0;
        }
    }
}
