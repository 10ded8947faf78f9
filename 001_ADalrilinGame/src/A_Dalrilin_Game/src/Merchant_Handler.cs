using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace A_Dalrilin_Game
{
    static class Merchant_Handler
    {
        static QUEST_STATUS questState = QUEST_STATUS.NONE;
        public static void Initialize(ContentManager content, short level) { }
        public static void Initialize(ContentManager content, short level, bool newGame) { }
        public static void Initialize(ContentManager content, short level, ref StreamReader sr) { }
        public static void Update(bool update, bool firstTimeEncounter, float elapsed) { }
        public static QUEST_STATUS getQuestState() { return questState; }
        public static void setQuestState(QUEST_STATUS state) { questState = state; }
        public static void AssignToQuest(int level, int port, int dock) { }
        public static void setHealth(float delta) { }
        public static void healMerchantShip(float percent) { }
        public static int getQuestMerchantTile() { return -1; }
        public static Vector3 getQuestMerchantPosition() { return Vector3.Zero; }
        public static BoundingBox getQuestMerchantBB() { return new BoundingBox(); }
        public static void Save(ref StreamWriter sw) { }
        public static void Draw() { }
        public static void DrawDecals() { }
        public static void DrawParticles() { }
        public static void DrawHUD(SpriteBatch spriteBatch, SpriteFont font) { }
    }
}
