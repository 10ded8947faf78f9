/*
 * Runs the level's merchant ships and the escort quest carried by ship 0. Spawn builds new ships
 * while the quest fields persist, so each Initialize overload decides what carries over: a running
 * escort, nothing for a new game, or the seven lines Save wrote, read back in the same order.
 * Update moves ship 0 through several stages: roaming, sailing up to the player once the offer
 * delay has run, OFFERING, UNDERTAKEN after setQuestState or AssignToQuest, and COMPLETED with a
 * gold reward at the dock. The other ships only roam. getQuestState turns COMPLETED back into NONE
 * once Quests.currentQuest moves on.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    // Merchant ships of the level. Ship 0 is the one that offers and takes escorts.
    static class Merchant_Handler
    {
        /// <summary>
        /// Ship i gets the name at index i and the number i + 1; the array's length sets how many
        /// merchants Spawn builds.
        /// </summary>
        static readonly string[] merchantNames = { "slam_01merchantship", "slam_02merchantship" };
        /// <summary>
        /// Total of Update's elapsed values, summed while firstTimeEncounter holds, before ship 0
        /// heads for the player to offer an escort.
        /// </summary>
        const float OfferDelay = 30f;

        static Merchant[] merchants;
        static short currentLevel;
        static QUEST_STATUS questState = QUEST_STATUS.NONE;
        // escort as AssignToQuest gives it: level, port (0-based zone of the destination dock), dock 1..3
        static int questLevel = -1;
        static int questPort = -1;
        static int questDock = -1;
        // the dock's look-at tile, looked up in Update (Ports is not ready when a save is loaded)
        static int destinationTile = -1;
        // Quests.currentQuest when the escort arrived: only that quest sees COMPLETED
        static int completedQuest = -1;
        static float offerTimer;

        // level change: an escort under way follows the player into the new level
        public static void Initialize(ContentManager content, short level)
        {
            // Read before Spawn replaces the ships: the old escort's hull percent, or 100 when
            // there were no ships yet.
            int health = merchants == null ? 100 : merchants[0].calculateReward();
            Spawn(level);
            if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                merchants[0].ReSpawn();
                // Turns the percent into an offset from a full hull: 60 gives 60.5 / 100 - 1 =
                // -0.395, and 100 gives 0.005.
                merchants[0].incrementHealth((health + 0.5f) / 100f - 1f);
                // The escort starts by sailing to the player, since its dock may lie in another
                // zone.
                merchants[0].setDestination(PlayerShip.getTile());
            }
            if (questState == QUEST_STATUS.OFFERING)
            {
                // An open offer never survives a level change.
                questState = QUEST_STATUS.NONE;
            }
        }

        public static void Initialize(ContentManager content, short level, bool newGame)
        {
            Spawn(level);
            questState = QUEST_STATUS.NONE;
            // Clears the escort description too, so getQuestState and AssignToQuest see no earlier
            // escort.
            questLevel = questPort = questDock = completedQuest = -1;
        }

        // reads the 7 lines Save writes
        public static void Initialize(ContentManager content, short level, ref StreamReader sr)
        {
            Spawn(level);
            // Save writes the enum's name; a line that is no such name makes Enum.Parse throw.
            questState = (QUEST_STATUS)Enum.Parse(typeof(QUEST_STATUS), sr.ReadLine());
            questLevel = ReadInt(sr);
            questPort = ReadInt(sr);
            questDock = ReadInt(sr);
            // Read in Save's order: tile, hull percent, then the completed quest.
            int tile = ReadInt(sr);
            int health = ReadInt(sr);
            completedQuest = ReadInt(sr);
            merchants[0].setTile(tile);
            merchants[0].incrementHealth((health + 0.5f) / 100f - 1f);
        }

        // state, level, port, dock, escort ship's tile, its hull in percent, quest that saw it arrive
        public static void Save(ref StreamWriter sw)
        {
            // An open offer is saved as NONE, so loading never restores one.
            sw.WriteLine(questState == QUEST_STATUS.OFFERING ? QUEST_STATUS.NONE : questState);
            sw.WriteLine(questLevel.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine(questPort.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine(questDock.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine(merchants[0].getTile().ToString(CultureInfo.InvariantCulture));
            sw.WriteLine(merchants[0].calculateReward().ToString(CultureInfo.InvariantCulture));
            sw.WriteLine(completedQuest.ToString(CultureInfo.InvariantCulture));
        }

        public static void Update(bool update, bool firstTimeEncounter, float elapsed)
        {
            if (merchants == null)
            {
                return;
            }
            Merchant escort = merchants[0];
            if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                bool destinationZone = currentLevel == questPort;
                // destinationTile is -1 after every Spawn, an accepted offer and AssignToQuest, so
                // the dock's tile is looked up once, on the first frame in the destination zone.
                if (destinationZone && destinationTile == -1)
                {
                    destinationTile = getDockTile(questDock);
                    escort.setDestination(destinationTile);
                }
                else if (!destinationZone && escort.hasReachedDestination() && !escort.CheckIfInRangeWithPlayerShip())
                {
                    // the destination is in another zone: follow the player there
                    escort.setDestination(PlayerShip.getTile());
                }
                escort.UpdateQuestUndertaken(update, (uint)questDock);
                // Arrival needs all three: this level is the quest's port, the escort is near the
                // quest dock, and the player is within range.
                if (destinationZone && Ports.isPortClose(escort.getTile(), (uint)questDock) && escort.CheckIfInRangeWithPlayerShip())
                {
                    // The reward equals the hull percent the HUD shows: an escort at 73% pays 73
                    // gold.
                    int reward = escort.calculateReward();
                    PlayerShip.GoldCoins += reward;
                    PlayerShip.setMessage("+" + reward + " Gold", 1);
                    questState = QUEST_STATUS.COMPLETED;
                    // Remembered so that getQuestState reports COMPLETED only during this quest,
                    // and AssignToQuest can skip restarting the same escort.
                    completedQuest = Quests.currentQuest;
                    escort.setDestination(Grid.getRandomNonCollidingTile());
                }
            }
            else if (questState == QUEST_STATUS.COMPLETED)
            {
                // COMPLETED lasts until getQuestState resets it; meanwhile ship 0 only runs its
                // completed-quest update.
                escort.UpdateQuestCompleted(update);
            }
            else
            {
                // NONE and CANCELLED both fall through to here; only OFFERING can be withdrawn.
                if (questState == QUEST_STATUS.OFFERING && (!firstTimeEncounter || !escort.CheckIfInRangeWithPlayerShip()))
                {
                    // offer withdrawn: a quest is tracked now, or the player sailed off
                    questState = QUEST_STATUS.NONE;
                    offerTimer = 0;
                }
                // Counts up only while firstTimeEncounter holds; any frame without it starts the
                // delay again from 0.
                offerTimer = firstTimeEncounter ? offerTimer + elapsed : 0;
                if (questState == QUEST_STATUS.OFFERING)
                {
                    escort.Update(update);
                }
                else if (offerTimer < OfferDelay)
                {
                    Roam(escort, update);
                }
                else
                {
                    // sail up to the player and offer an escort once alongside
                    if (escort.CheckIfInRangeWithPlayerShip())
                    {
                        questState = QUEST_STATUS.OFFERING;
                    }
                    else if (escort.hasReachedDestination())
                    {
                        // Retargets only on arrival, so the ship heads for where the player was
                        // when it last set off.
                        escort.setDestination(PlayerShip.getTile());
                    }
                    escort.Update(update);
                }
            }
            for (int i = 1; i < merchants.Length; i++)
            {
                Roam(merchants[i], update);
            }
        }

        public static QUEST_STATUS getQuestState()
        {
            // Reading the state can change it: COMPLETED falls back to NONE as soon as the current
            // quest differs from the one that saw the arrival, and always when none was recorded.
            if (questState == QUEST_STATUS.COMPLETED && (Quests.currentQuest != completedQuest || completedQuest == -1))
            {
                questState = QUEST_STATUS.NONE;
            }
            return questState;
        }

        public static void setQuestState(QUEST_STATUS state)
        {
            if (state == QUEST_STATUS.UNDERTAKEN && questState == QUEST_STATUS.OFFERING)
            {
                // the player took the offer (quest 99): escort to another dock of this level
                int docks = getDockTile(3) != 0 ? 3 : 2;
                int dock = Grid.GetRandomInt(1, docks + 1);
                // Skips the dock the escort is already beside by taking the next one in a cycle:
                // with 3 docks, 1 goes to 2, 2 to 3 and 3 to 1.
                if (Ports.isPortClose(merchants[0].getTile(), (uint)dock))
                {
                    dock = dock % docks + 1;
                }
                questLevel = currentLevel + 1;
                // questPort is the current zone, so Update treats this level as the destination at
                // once.
                questPort = currentLevel;
                questDock = dock;
                destinationTile = -1;
            }
            if (state == QUEST_STATUS.CANCELLED && questState == QUEST_STATUS.UNDERTAKEN && merchants != null)
            {
                // the escorted ship leaves: it turns up elsewhere as a fresh merchant
                merchants[0].setTile(Grid.getRandomNonCollidingTile());
                merchants[0].incrementHealth(1f);
            }
            // The new state is stored in every case; the quest fields change only for the two
            // transitions above.
            questState = state;
        }

        // starts a story escort at once; the escort that has just arrived there is not started again
        public static void AssignToQuest(int level, int port, int dock)
        {
            // getQuestState runs first, so a COMPLETED left from an earlier quest has already
            // turned into NONE and does not block a restart.
            if (getQuestState() == QUEST_STATUS.COMPLETED && level == questLevel && port == questPort && dock == questDock)
            {
                return;
            }
            questLevel = level;
            questPort = port;
            questDock = dock;
            destinationTile = -1;
            questState = QUEST_STATUS.UNDERTAKEN;
            merchants[0].ReSpawn();
            merchants[0].incrementHealth(1f);
            merchants[0].setDestination(PlayerShip.getTile());
        }

        public static void setHealth(float delta)
        {
            // Damage only counts while an escort is under way; at other times the delta is
            // dropped.
            if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                merchants[0].setHealth_increment(delta);
            }
        }

        public static void healMerchantShip(float percent)
        {
            if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                merchants[0].incrementHealth(percent);
            }
        }

        public static int getQuestMerchantTile()
        {
            return merchants[0].getTile();
        }

        public static Vector3 getQuestMerchantPosition()
        {
            return merchants[0].getPosition();
        }

        public static BoundingBox getQuestMerchantBB()
        {
            return merchants[0].getBB();
        }

        public static void Draw()
        {
            for (int i = 0; i < merchants.Length; i++)
            {
                merchants[i].Draw();
            }
            if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                merchants[0].DrawHealthBar();
            }
        }

        public static void DrawDecals()
        {
            for (int i = 0; i < merchants.Length; i++)
            {
                merchants[i].drawDecals();
            }
        }

        public static void DrawParticles()
        {
            for (int i = 0; i < merchants.Length; i++)
            {
                merchants[i].DrawParticles();
            }
        }

        // called inside an open SpriteBatch.Begin
        public static void DrawHUD(SpriteBatch spriteBatch, SpriteFont font)
        {
            if (questState == QUEST_STATUS.OFFERING)
            {
                spriteBatch.DrawString(font, "A merchant asks for an escort: press ENTER to accept", new Vector2(380, 550), Color.Black);
            }
            else if (questState == QUEST_STATUS.UNDERTAKEN)
            {
                spriteBatch.DrawString(font, "Merchant ship hull: " + merchants[0].calculateReward() + "%", new Vector2(505, 550), Color.Black);
            }
        }

        static void Roam(Merchant merchant, bool update)
        {
            if (merchant.hasReachedDestination())
            {
                merchant.setDestination(Grid.getRandomNonCollidingTile());
            }
            merchant.Update(update);
        }

        static void Spawn(short level)
        {
            currentLevel = level;
            // New Merchant objects each time, so the escort's tile and hull are lost unless the
            // caller restores them.
            merchants = new Merchant[merchantNames.Length];
            for (int i = 0; i < merchants.Length; i++)
            {
                merchants[i] = new Merchant(merchantNames[i], i + 1);
            }
            destinationTile = -1;
            offerTimer = 0;
        }

        // Ports gives the look-at tile of a dock only for the dock the player is close to
        static int getDockTile(int dock)
        {
            // Saves and restores Ports.closeDockIndex around the read, so borrowing it does not
            // change which dock the player is near.
            short close = Ports.closeDockIndex;
            Ports.closeDockIndex = (short)dock;
            int tile = Ports.getCloseLookPoint();
            Ports.closeDockIndex = close;
            return tile;
        }

        static int ReadInt(StreamReader sr)
        {
            // Throws on a null line at end of file or on a non-number, so a short save fails the
            // load.
            return int.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
    }
}
