/*
 * Holds the player's stock of sixteen kinds of magic ammunition, four hotbar slots that each hold
 * a chosen kind, and a recharge timer and effect timer for every kind, all in static fields shared
 * by every caller. Stock is created fresh by the parameterless Initialize or read back from a save
 * stream by the StreamReader overload, and save writes the same line layout again. The shop side
 * uses BuyItem, SellItems and getMaxBuyNumber, which look up a fixed unit price and pass the
 * request to the matching Inventory_Item. In play, setMagicAmmo activates the kind in a slot and
 * starts both of its timers, Update runs the timers down each frame and clears the active kind
 * when its effect time is used up, and DrawHUD shows each slot with a dark overlay that shrinks as
 * the cooldown ends. The slot-assignment menu must be built by DrawInitialize before DrawUpdate,
 * Draw or checkIfScreenContainsMouse are called, and DrawCleanUP drops it again.
 */
using PhantasmLib;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.IO;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Each kind is spread across five parallel members: its stock item, its recharge constant, its
    /// effect constant, its recharge timer and its effect timer. Each kind also has its own case in
    /// every switch below. Adding or removing a kind means changing all of these, and the save and
    /// load layouts, in step.
    /// </summary>
    static class Alchemy
    {
        /// <summary>
        /// Null until one of the Initialize overloads runs. Methods that call into these items
        /// (BuyItem, SellItems, has, has5orMore, getCount, save, DrawInitialize) throw
        /// NullReferenceException if called before that.
        /// </summary>
        private static Inventory_Item Magic1;
        private static Inventory_Item Magic2;
        private static Inventory_Item Magic3;
        private static Inventory_Item Magic4;
        private static Inventory_Item Magic5;
        private static Inventory_Item Magic6;
        private static Inventory_Item Magic7;
        private static Inventory_Item Magic8;
        private static Inventory_Item Magic9;
        private static Inventory_Item Magic10; 
        private static Inventory_Item Magic11;
        private static Inventory_Item Magic12;
        private static Inventory_Item Magic13;
        private static Inventory_Item Magic14;
        private static Inventory_Item Magic15;
        private static Inventory_Item Magic16; 
        
        /// <summary>
        /// Full cooldown per kind, in the units of the elapsedTime that Update subtracts. A kind
        /// cannot be activated again until its timer is at zero or below. These values are also the
        /// divisor of the cooldown fraction that DrawHUD draws.
        /// </summary>
        private const int RechargeTimeMagic1 = 1;
        private const int RechargeTimeMagic2 = 9;
        private const int RechargeTimeMagic3 = 10;
        private const int RechargeTimeMagic4 = 13;
        private const int RechargeTimeMagic5 = 20;
        private const int RechargeTimeMagic6 = 20;
        private const int RechargeTimeMagic7 = 7;
        private const int RechargeTimeMagic8 = 10;
        private const int RechargeTimeMagic9 = 13;
        private const int RechargeTimeMagic10 = 7;
        private const int RechargeTimeMagic11 = 30;
        private const int RechargeTimeMagic12 = 25;
        private const int RechargeTimeMagic13 = 20;
        private const int RechargeTimeMagic14 = 12;
        private const int RechargeTimeMagic15 = 30;
        private const int RechargeTimeMagic16 = 20;
        
        /// <summary>
        /// How long each kind stays as currentMagic after it is activated, counted down in Update.
        /// Magic13 gets a literal 0.001 in setMagicAmmo instead of its constant here.
        /// </summary>
        private const int EffectTimeMagic1 = 8;
        private const int EffectTimeMagic2 = 5;
        private const int EffectTimeMagic3 = 1;
        private const int EffectTimeMagic4 = 2;
        private const int EffectTimeMagic5 = 7;
        private const int EffectTimeMagic6 = 3;
        private const int EffectTimeMagic7 = 4;
        private const int EffectTimeMagic8 = 7;
        private const int EffectTimeMagic9 = 8;
        private const int EffectTimeMagic10 = 9;
        private const int EffectTimeMagic11 = 7;
        private const int EffectTimeMagic12 = 10; 
        private const int EffectTimeMagic13 = 1;
        private const int EffectTimeMagic14 = 1;
        private const int EffectTimeMagic15 = 2;
        private const int EffectTimeMagic16 = 5;

        /// <summary>
        /// Remaining cooldown per kind; zero or below means the kind is ready. Update subtracts
        /// only while a timer is positive, so a timer can stop below zero. For example, 0.5 left
        /// and a 0.8 step ends at -0.3 and stays there.
        /// </summary>
        private static float RechargeTimerMagic1;
        private static float RechargeTimerMagic2;
        private static float RechargeTimerMagic3;
        private static float RechargeTimerMagic4;
        private static float RechargeTimerMagic5;
        private static float RechargeTimerMagic6;
        private static float RechargeTimerMagic7;
        private static float RechargeTimerMagic8;
        private static float RechargeTimerMagic9;
        private static float RechargeTimerMagic10;
        private static float RechargeTimerMagic11;
        private static float RechargeTimerMagic12;
        private static float RechargeTimerMagic13;
        private static float RechargeTimerMagic14;
        private static float RechargeTimerMagic15;
        private static float RechargeTimerMagic16;

        /// <summary>
        /// Remaining effect time per kind. Update checks only the timer of currentMagic to decide
        /// when the active kind ends; the timers of the other kinds keep running down without being
        /// checked.
        /// </summary>
        private static float EffectTimerMagic1;
        private static float EffectTimerMagic2;
        private static float EffectTimerMagic3;
        private static float EffectTimerMagic4;
        private static float EffectTimerMagic5;
        private static float EffectTimerMagic6;
        private static float EffectTimerMagic7;
        private static float EffectTimerMagic8;
        private static float EffectTimerMagic9;
        private static float EffectTimerMagic10;
        private static float EffectTimerMagic11;
        private static float EffectTimerMagic12;
        private static float EffectTimerMagic13;
        private static float EffectTimerMagic14;
        private static float EffectTimerMagic15;
        private static float EffectTimerMagic16;

        /// <summary>
        /// currentMagic is the kind whose effect is running, or NONE. oldMagic is the value
        /// currentMagic had before the last assignment made by setMagicAmmo or Update.
        /// </summary>
        private static MAGIC currentMagic = MAGIC.NONE;
        private static MAGIC oldMagic = MAGIC.NONE;
        /// <summary>
        /// Particle effect from the latest activation. It is not cleared when the effect ends;
        /// Update and DrawParticles simply skip it while currentMagic is NONE. It is set to null
        /// for Magic13 and Magic16.
        /// </summary>
        private static ParticleNode MagicAmmoParticle = null;

        /// <summary>
        /// Passed as the last argument to every BuyItems and calculateMaxPossibleBuy call. It is 20
        /// after the parameterless Initialize, 50 after setNUMBER_OF_SLOTS, or whatever value the
        /// save file holds.
        /// </summary>
        private static int NUMBER_OF_SLOTS;
        /// <summary>
        /// Menu for placing kinds into slots. It exists only between DrawInitialize and DrawCleanUP
        /// and is null otherwise.
        /// </summary>
        private static Menu_Manager weaponScreen;

        /// <summary>
        /// The four hotbar slots, which callers address as numbers 1 to 4. NONE marks an empty
        /// slot. DrawUpdate never places a kind that is already in a slot.
        /// </summary>
        private static MAGIC MagicSlot1;
        private static MAGIC MagicSlot2;
        private static MAGIC MagicSlot3;
        private static MAGIC MagicSlot4;

        /// <summary>
        /// One icon per slot, kept in step with the slot. getIcon(NONE) and SetSlot2Empty both give
        /// null, so a null texture means an empty slot, and DrawHUD uses that as its test for
        /// skipping a slot.
        /// </summary>
        private static Texture2D slot1Texture;
        private static Texture2D slot2Texture;
        private static Texture2D slot3Texture;
        private static Texture2D slot4Texture;

        /// <summary>
        /// Drawn over each filled slot icon in DrawHUD to show the cooldown left. Both Initialize
        /// overloads load it.
        /// </summary>
        private static Texture2D blackOverlay;

        /// <summary>
        /// Starts a new game state: fresh stock items, four empty slots with no icons, a limit of
        /// 20 and every timer at zero. currentMagic, oldMagic and MagicAmmoParticle keep whatever
        /// values they already had.
        /// </summary>
        public static void Initialize()
        {
            NUMBER_OF_SLOTS = 20;

            Magic1 = new Inventory_Item();
            Magic2 = new Inventory_Item();
            Magic3 = new Inventory_Item();
            Magic4 = new Inventory_Item();
            Magic5 = new Inventory_Item();
            Magic6 = new Inventory_Item();
            Magic7 = new Inventory_Item();
            Magic8 = new Inventory_Item();
            Magic9 = new Inventory_Item();
            Magic10 = new Inventory_Item();
            Magic11 = new Inventory_Item();
            Magic12 = new Inventory_Item();
            Magic13 = new Inventory_Item();
            Magic14 = new Inventory_Item();
            Magic15 = new Inventory_Item();
            Magic16 = new Inventory_Item();

            MagicSlot1 = MAGIC.NONE;
            MagicSlot2 = MAGIC.NONE;
            MagicSlot3 = MAGIC.NONE;
            MagicSlot4 = MAGIC.NONE;

            slot1Texture = null;
            slot2Texture = null;
            slot3Texture = null;
            slot4Texture = null;

            // Must be loaded before DrawHUD runs, because DrawHUD draws it for every filled slot
            // without checking for null.
            blackOverlay = Asset_Handler.getTextureFromFilePath(".\\HUD\\black.xnb");

            RechargeTimerMagic1 = 0;
            RechargeTimerMagic2 = 0;
            RechargeTimerMagic3 = 0;
            RechargeTimerMagic4 = 0;
            RechargeTimerMagic5 = 0;
            RechargeTimerMagic6 = 0;
            RechargeTimerMagic7 = 0;
            RechargeTimerMagic8 = 0;
            RechargeTimerMagic9 = 0;
            RechargeTimerMagic10 = 0;
            RechargeTimerMagic11 = 0;
            RechargeTimerMagic12 = 0;
            RechargeTimerMagic13 = 0;
            RechargeTimerMagic14 = 0;
            RechargeTimerMagic15 = 0;
            RechargeTimerMagic16 = 0;

            EffectTimerMagic1 = 0;
            EffectTimerMagic2 = 0;
            EffectTimerMagic3 = 0;
            EffectTimerMagic4 = 0;
            EffectTimerMagic5 = 0;
            EffectTimerMagic6 = 0;
            EffectTimerMagic7 = 0;
            EffectTimerMagic8 = 0;
            EffectTimerMagic9 = 0;
            EffectTimerMagic10 = 0;
            EffectTimerMagic11 = 0;
            EffectTimerMagic12 = 0;
            EffectTimerMagic13 = 0;
            EffectTimerMagic14 = 0;
            EffectTimerMagic15 = 0;
            EffectTimerMagic16 = 0;
        }

        /// <summary>
        /// Raises the limit to 50, the exact value that SlotsUpgraded tests for. Calling it again
        /// changes nothing.
        /// </summary>
        public static void setNUMBER_OF_SLOTS()
        {
            NUMBER_OF_SLOTS = 50;
        }

        /// <summary>
        /// True only for exactly 50, so a save file holding any other number, even a larger one,
        /// reads as not upgraded.
        /// </summary>
        public static bool SlotsUpgraded()
        {
            if (NUMBER_OF_SLOTS == 50)
                return true;
            else return false;
        }

        /// <summary>
        /// Reads the layout that save writes, one integer per line through TextParser: the limit,
        /// then for each kind 1 to 16 its count followed by its price, then the four slot indices.
        /// The reader must sit on the first of these lines. The order must match save line for
        /// line, or every later value shifts. All timers start at zero, so a load never carries
        /// over a cooldown or a running effect.
        /// </summary>
        public static void Initialize(ref StreamReader reader)
        {
            NUMBER_OF_SLOTS = TextParser.getIntFromString(reader.ReadLine());

            int price, number;
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            // In the file the count comes before the price, but the constructor is called with the
            // price first, so the locals are passed in the opposite order to how they were read.
            Magic1 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic2 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic3 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic4 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic5 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic6 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic7 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic8 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic9 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic10 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic11 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic12 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic13 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic14 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic15 = new Inventory_Item(price, number);
            number = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            Magic16 = new Inventory_Item(price, number);

            // Each slot index goes through getMagicFromInt. The -1 that save writes for an empty
            // slot, or any value outside 1 to 16, therefore loads as NONE, and getIcon then gives
            // a null icon.
            MagicSlot1 = getMagicFromInt(TextParser.getIntFromString(reader.ReadLine()));
            slot1Texture = getIcon(MagicSlot1);

            MagicSlot2 = getMagicFromInt(TextParser.getIntFromString(reader.ReadLine()));
            slot2Texture = getIcon(MagicSlot2);

            MagicSlot3 = getMagicFromInt(TextParser.getIntFromString(reader.ReadLine()));
            slot3Texture = getIcon(MagicSlot3);

            MagicSlot4 = getMagicFromInt(TextParser.getIntFromString(reader.ReadLine()));
            slot4Texture = getIcon(MagicSlot4);

            RechargeTimerMagic1 = 0;
            RechargeTimerMagic2 = 0;
            RechargeTimerMagic3 = 0;
            RechargeTimerMagic4 = 0;
            RechargeTimerMagic5 = 0;
            RechargeTimerMagic6 = 0;
            RechargeTimerMagic7 = 0;
            RechargeTimerMagic8 = 0;
            RechargeTimerMagic9 = 0;
            RechargeTimerMagic10 = 0;
            RechargeTimerMagic11 = 0;
            RechargeTimerMagic12 = 0;
            RechargeTimerMagic13 = 0;
            RechargeTimerMagic14 = 0;
            RechargeTimerMagic15 = 0;
            RechargeTimerMagic16 = 0;

            EffectTimerMagic1 = 0;
            EffectTimerMagic2 = 0;
            EffectTimerMagic3 = 0;
            EffectTimerMagic4 = 0;
            EffectTimerMagic5 = 0;
            EffectTimerMagic6 = 0;
            EffectTimerMagic7 = 0;
            EffectTimerMagic8 = 0;
            EffectTimerMagic9 = 0;
            EffectTimerMagic10 = 0;
            EffectTimerMagic11 = 0;
            EffectTimerMagic12 = 0;
            EffectTimerMagic13 = 0;
            EffectTimerMagic14 = 0;
            EffectTimerMagic15 = 0;
            EffectTimerMagic16 = 0;

            blackOverlay = Asset_Handler.getTextureFromFilePath(".\\HUD\\black.xnb");
        }

        /// <summary>
        /// Takes the fixed unit price from getPrice and passes the request to that kind's item
        /// together with the current limit, then returns whatever int BuyItems gives back. For NONE
        /// or any unlisted value no case matches, no item is called, and 0 is returned.
        /// </summary>
        public static int BuyItem(MAGIC item, int number)
        {
            int temp = 0;
            int price = getPrice(item);

            switch (item)
            {
                case MAGIC.Magic1: temp = Magic1.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic2: temp = Magic2.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic3: temp = Magic3.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic4: temp = Magic4.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic5: temp = Magic5.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic6: temp = Magic6.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic7: temp = Magic7.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic8: temp = Magic8.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic9: temp = Magic9.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic10: temp = Magic10.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic11: temp = Magic11.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic12: temp = Magic12.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic13: temp = Magic13.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic14: temp = Magic14.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic15: temp = Magic15.BuyItems(number, price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic16: temp = Magic16.BuyItems(number, price, NUMBER_OF_SLOTS); break;
            }
            return temp;
        }

        /// <summary>
        /// Uses the same dispatch as BuyItem but without the limit. setMagicAmmo also calls this,
        /// with a number of 1, each time a slot is activated.
        /// </summary>
        public static int SellItems(MAGIC item, int number)
        {
            int temp = 0;
            int price = getPrice(item);

            switch (item)
            {
                case MAGIC.Magic1: temp = Magic1.SellItems(number, price); break;
                case MAGIC.Magic2: temp = Magic2.SellItems(number, price); break;
                case MAGIC.Magic3: temp = Magic3.SellItems(number, price); break;
                case MAGIC.Magic4: temp = Magic4.SellItems(number, price); break;
                case MAGIC.Magic5: temp = Magic5.SellItems(number, price); break;
                case MAGIC.Magic6: temp = Magic6.SellItems(number, price); break;
                case MAGIC.Magic7: temp = Magic7.SellItems(number, price); break;
                case MAGIC.Magic8: temp = Magic8.SellItems(number, price); break;
                case MAGIC.Magic9: temp = Magic9.SellItems(number, price); break;
                case MAGIC.Magic10: temp = Magic10.SellItems(number, price); break;
                case MAGIC.Magic11: temp = Magic11.SellItems(number, price); break;
                case MAGIC.Magic12: temp = Magic12.SellItems(number, price); break;
                case MAGIC.Magic13: temp = Magic13.SellItems(number, price); break;
                case MAGIC.Magic14: temp = Magic14.SellItems(number, price); break;
                case MAGIC.Magic15: temp = Magic15.SellItems(number, price); break;
                case MAGIC.Magic16: temp = Magic16.SellItems(number, price); break;
            }
            return temp;
        }

        /// <summary>
        /// Asks the kind's item for its largest possible purchase, given the unit price and the
        /// current limit. NONE gives 0 without calling any item.
        /// </summary>
        public static int getMaxBuyNumber(MAGIC item)
        {
            int max = 0;
            int price = getPrice(item);

            switch (item)
            {
                case MAGIC.Magic1: max = Magic1.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic2: max = Magic2.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic3: max = Magic3.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic4: max = Magic4.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic5: max = Magic5.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic6: max = Magic6.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic7: max = Magic7.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic8: max = Magic8.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic9: max = Magic9.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic10: max = Magic10.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic11: max = Magic11.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic12: max = (Magic12.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS)); break;
                case MAGIC.Magic13: max = Magic13.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic14: max = Magic14.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic15: max = Magic15.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS); break;
                case MAGIC.Magic16: max = (Magic16.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS)); break;
            }
            return max;
        }

        /// <summary>
        /// Becomes NONE once Update finds that the active kind's effect timer has reached zero.
        /// </summary>
        public static MAGIC getCurrentMagicAmmo()
        {
            return currentMagic;
        }

        /// <summary>
        /// After an effect ends, this returns the ended kind only until the next Update. For
        /// example, Magic2 runs out in frame n, so Update sets oldMagic to Magic2 and currentMagic
        /// to NONE. In frame n+1, getEffectTimer(NONE) is 0, so Update copies NONE into oldMagic.
        /// </summary>
        public static MAGIC getOldMagicAmmo()
        {
            return oldMagic;
        }

        //call this when the select weapon key is pressed
        public static void setMagicAmmo(int MagicSlot)
        {
            // This runs even when the activation below fails, so a press that fires nothing still
            // makes oldMagic equal to currentMagic.
            oldMagic = currentMagic;

            bool success = false;

            // A slot fires only when its kind has stock and its cooldown is over. An empty slot
            // (NONE) has a count of 0 and fails here. A slot number outside 1 to 4 matches no
            // branch. A running effect is not checked, so firing a slot while another kind is
            // active replaces it.
            if (MagicSlot == 1 && getCount(MagicSlot1) > 0 && getRechargeTimer(MagicSlot1) <= 0)
            {
                currentMagic = MagicSlot1;
                success = true;
            }
            else if (MagicSlot == 2 && getCount(MagicSlot2) > 0 && getRechargeTimer(MagicSlot2) <= 0)
            {
                currentMagic = MagicSlot2;
                success = true;
            }
            else if (MagicSlot == 3 && getCount(MagicSlot3) > 0 && getRechargeTimer(MagicSlot3) <= 0)
            {
                currentMagic = MagicSlot3;
                success = true;
            }
            else if (MagicSlot == 4 && getCount(MagicSlot4) > 0 && getRechargeTimer(MagicSlot4) <= 0)
            {
                currentMagic = MagicSlot4;
                success = true;
            }

            // On a failed press nothing below runs, so stock, timers and the particle stay as they
            // were.
            if (success == true)
            {  
                // One unit is passed to SellItems at the kind's unit price. The value SellItems
                // returns is not used here.
                SellItems(currentMagic, 1);

                // Each case creates the particle at the ship's current position, sets both of the
                // kind's timers to their full lengths, and plays the kind's sound at the camera
                // position. For example, Magic2 sets recharge to 9 and effect to 5, so it stays
                // current for 5 time units and can fire again after 9.
                switch (currentMagic)
                {
                    case MAGIC.Magic1:
                        MagicAmmoParticle = new ParticleNode("iammo1", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic1 = RechargeTimeMagic1;
                        EffectTimerMagic1 = EffectTimeMagic1;
                        Sound_Handler.Play("Default_Ammo1", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic2:
                        MagicAmmoParticle = new ParticleNode("iammo_2", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic2 = RechargeTimeMagic2;
                        EffectTimerMagic2 = EffectTimeMagic2;
                        Sound_Handler.Play("Default_Ammo2", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic3:
                        MagicAmmoParticle = new ParticleNode("iammo_3", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic3 = RechargeTimeMagic3;
                        EffectTimerMagic3 = EffectTimeMagic3;
                        Sound_Handler.Play("Default_Ammo3", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic4:
                        MagicAmmoParticle = new ParticleNode("iammo_4", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic4 = RechargeTimeMagic4;
                        EffectTimerMagic4 = EffectTimeMagic4;
                        Sound_Handler.Play("Default_Ammo4", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic5:
                        MagicAmmoParticle = new ParticleNode("iammo_5", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic5 = RechargeTimeMagic5;
                        EffectTimerMagic5 = EffectTimeMagic5;
                        Sound_Handler.Play("Default_Ammo5", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic6:
                        MagicAmmoParticle = new ParticleNode("iammo_6", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic6 = RechargeTimeMagic6;
                        EffectTimerMagic6 = EffectTimeMagic6;
                        Sound_Handler.Play("Default_Ammo6", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic7:
                        MagicAmmoParticle = new ParticleNode("iammo_7", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic7 = RechargeTimeMagic7;
                        EffectTimerMagic7 = EffectTimeMagic7;
                        Sound_Handler.Play("Default_Ammo7", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic8:
                        MagicAmmoParticle = new ParticleNode("iammo_8", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic8 = RechargeTimeMagic8;
                        EffectTimerMagic8 = EffectTimeMagic8;
                        Sound_Handler.Play("Default_Ammo8", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic9:
                        MagicAmmoParticle = new ParticleNode("iammo_9", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic9 = RechargeTimeMagic9;
                        EffectTimerMagic9 = EffectTimeMagic9;
                        Sound_Handler.Play("Default_Ammo9", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic10:
                        MagicAmmoParticle = new ParticleNode("iammo_10", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic10 = RechargeTimeMagic10;
                        EffectTimerMagic10 = EffectTimeMagic10;
                        Sound_Handler.Play("Default_Ammo10", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic11:
                        MagicAmmoParticle = new ParticleNode("iammo_11", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic11 = RechargeTimeMagic11;
                        EffectTimerMagic11 = EffectTimeMagic11;
                        Sound_Handler.Play("Default_Ammo11", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic12:
                        MagicAmmoParticle = new ParticleNode("iammo_12", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic12 = RechargeTimeMagic12;
                        EffectTimerMagic12 = EffectTimeMagic12;
                        Sound_Handler.Play("Default_Ammo12", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic13:
                        // Magic13 gets no particle and an effect timer of 0.001. It therefore
                        // stays current only until the next Update whose step is 0.001 or more,
                        // and then ends.
                        MagicAmmoParticle = null;
                        RechargeTimerMagic13 = RechargeTimeMagic13;
                        EffectTimerMagic13 = 0.001f;
                        Sound_Handler.Play("Default_Ammo13", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic14:
                        // Magic14 creates the same particle name that Magic3 uses.
                        MagicAmmoParticle = new ParticleNode("iammo_3", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic14 = RechargeTimeMagic14;
                        EffectTimerMagic14 = EffectTimeMagic14;
                        Sound_Handler.Play("Default_Ammo14", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic15:
                        MagicAmmoParticle = new ParticleNode("iammo_15", Matrix.CreateTranslation(PlayerShip.getPosition()));
                        RechargeTimerMagic15 = RechargeTimeMagic15;
                        EffectTimerMagic15 = EffectTimeMagic15;
                        Sound_Handler.Play("Default_Ammo15", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;
                    case MAGIC.Magic16:
                        // Magic16 runs its full five-unit effect with no particle; Update and
                        // DrawParticles both skip the null.
                        MagicAmmoParticle = null;
                        RechargeTimerMagic16 = RechargeTimeMagic16;
                        EffectTimerMagic16 = EffectTimeMagic16;
                        Sound_Handler.Play("Default_Ammo16", SoundEmitterType.GENERAL, 0, Camera.Position);
                        break;

                }
            }
        }

        /// <summary>
        /// Any slot number outside 1 to 4 reports false, the same answer as a filled slot.
        /// </summary>
        public static bool isMagicSlotEmpty(int SlotNumber)
        {
            switch (SlotNumber)
            {
                case 1:
                    if (MagicSlot1 == MAGIC.NONE)
                        return true;
                    return false;
                case 2:
                    if (MagicSlot2 == MAGIC.NONE)
                        return true;
                    return false;
                case 3:
                    if (MagicSlot3 == MAGIC.NONE)
                        return true;
                    return false;
                case 4:
                    if (MagicSlot4 == MAGIC.NONE)
                        return true;
                    return false;
            }
            return false;
        }

        /// <summary>
        /// True when at least one of the four slots is NONE, which means DrawUpdate still has room
        /// to place a kind.
        /// </summary>
        public static bool isAnySlotEmpty()
        {
            if (MagicSlot1 == MAGIC.NONE) return true;
            if (MagicSlot2 == MAGIC.NONE) return true;
            if (MagicSlot3 == MAGIC.NONE) return true;
            if (MagicSlot4 == MAGIC.NONE) return true;

            return false;
        }

        /// <summary>
        /// Writes the layout that the StreamReader Initialize reads: the limit, then the count and
        /// average price for each kind 1 to 16, then the four slot indices with -1 for an empty
        /// slot. That is 1 + 32 + 4 = 37 lines. Timers, currentMagic and oldMagic are not written.
        /// </summary>
        public static void save(ref StreamWriter writer)
        {
            writer.WriteLine(NUMBER_OF_SLOTS);

            int number = Magic1.getCount();
            // The average price is written on the line that Initialize reads back as the price, so
            // a reload rebuilds each item from its count and average price.
            int cost = Magic1.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic2.getCount();
            cost = Magic2.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic3.getCount();
            cost = Magic3.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic4.getCount();
            cost = Magic4.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic5.getCount();
            cost = Magic5.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic6.getCount();
            cost = Magic6.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic7.getCount();
            cost = Magic7.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic8.getCount();
            cost = Magic8.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic9.getCount();
            cost = Magic9.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic10.getCount();
            cost = Magic10.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic11.getCount();
            cost = Magic11.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic12.getCount();
            cost = Magic12.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic13.getCount();
            cost = Magic13.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic14.getCount();
            cost = Magic14.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic15.getCount();
            cost = Magic15.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);
            number = Magic16.getCount();
            cost = Magic16.getAveragePrice();
            writer.WriteLine(number);
            writer.WriteLine(cost);

            writer.WriteLine(getIntFromMagic(MagicSlot1));
            writer.WriteLine(getIntFromMagic(MagicSlot2));
            writer.WriteLine(getIntFromMagic(MagicSlot3));
            writer.WriteLine(getIntFromMagic(MagicSlot4));
        }

        /// <summary>
        /// True when the kind's stock is above zero. NONE and unlisted values fall out of the
        /// switch and return false.
        /// </summary>
        public static bool has(MAGIC item)
        {
            switch (item)
            {
                case MAGIC.Magic1: if (Magic1.getCount() > 0)  return true; break;
                case MAGIC.Magic2: if (Magic2.getCount() > 0)  return true; break;
                case MAGIC.Magic3: if (Magic3.getCount() > 0)  return true; break;
                case MAGIC.Magic4: if (Magic4.getCount() > 0)  return true; break;
                case MAGIC.Magic5: if (Magic5.getCount() > 0)  return true; break;
                case MAGIC.Magic6: if (Magic6.getCount() > 0)  return true; break;
                case MAGIC.Magic7: if (Magic7.getCount() > 0)  return true; break;
                case MAGIC.Magic8: if (Magic8.getCount() > 0)  return true; break;
                case MAGIC.Magic9: if (Magic9.getCount() > 0)  return true; break;
                case MAGIC.Magic10: if (Magic10.getCount() > 0)  return true; break;
                case MAGIC.Magic11: if (Magic11.getCount() > 0)  return true; break;
                case MAGIC.Magic12: if (Magic12.getCount() > 0)  return true; break;
                case MAGIC.Magic13: if (Magic13.getCount() > 0)  return true; break;
                case MAGIC.Magic14: if (Magic14.getCount() > 0)  return true; break;
                case MAGIC.Magic15: if (Magic15.getCount() > 0)  return true; break;
                case MAGIC.Magic16: if (Magic16.getCount() > 0)  return true; break;
            }

            return false;
        }

        /// <summary>
        /// Counts distinct kinds that have stock, not total units. For example, 100 units of a
        /// single kind count as 1. The result is true from five kinds upward.
        /// </summary>
        public static bool has5orMore()
        {
            int count = 0;
            if (Magic1.getCount() > 0)
            {
                count++;
            }
            if (Magic2.getCount() > 0)
            {
                count++;
            }
            if (Magic3.getCount() > 0)
            {
                count++;
            }
            if (Magic4.getCount() > 0)
            {
                count++;
            }
            if (Magic5.getCount() > 0)
            {
                count++;
            }
            if (Magic6.getCount() > 0)
            {
                count++;
            }
            if (Magic7.getCount() > 0)
            {
                count++;
            }
            if (Magic8.getCount() > 0)
            {
                count++;
            }
            if (Magic9.getCount() > 0)
            {
                count++;
            }
            if (Magic10.getCount() > 0)
            {
                count++;
            }
            if (Magic11.getCount() > 0)
            {
                count++;
            }
            if (Magic12.getCount() > 0)
            {
                count++;
            }
            if (Magic13.getCount() > 0)
            {
                count++;
            }
            if (Magic14.getCount() > 0)
            {
                count++;
            }
            if (Magic15.getCount() > 0)
            {
                count++;
            }
            if (Magic16.getCount() > 0)
            {
                count++;
            }

            if (count > 4) return true;
            return false;

        }

        /// <summary>
        /// Returns 0 for NONE, which is why an empty slot fails the stock test in setMagicAmmo.
        /// </summary>
        public static int getCount(MAGIC item)
        {
            switch (item)
            {
                case MAGIC.Magic1: return Magic1.getCount();
                case MAGIC.Magic2: return Magic2.getCount();
                case MAGIC.Magic3: return Magic3.getCount();
                case MAGIC.Magic4: return Magic4.getCount();
                case MAGIC.Magic5: return Magic5.getCount();
                case MAGIC.Magic6: return Magic6.getCount();
                case MAGIC.Magic7: return Magic7.getCount();
                case MAGIC.Magic8: return Magic8.getCount();
                case MAGIC.Magic9: return Magic9.getCount();
                case MAGIC.Magic10: return Magic10.getCount();
                case MAGIC.Magic11: return Magic11.getCount();
                case MAGIC.Magic12: return Magic12.getCount();
                case MAGIC.Magic13: return Magic13.getCount();
                case MAGIC.Magic14: return Magic14.getCount();
                case MAGIC.Magic15: return Magic15.getCount();
                case MAGIC.Magic16: return Magic16.getCount();
            }

            return 0;
        }

        /// <summary>
        /// Fixed unit prices, which BuyItem, SellItems and getMaxBuyNumber pass on to the items.
        /// NONE costs 0. The return type is ushort, and the largest price, 2700, is well within its
        /// range of 0 to 65535.
        /// </summary>
        public static ushort getPrice(MAGIC item)
        {
            switch (item)
            {
                case MAGIC.Magic1: return 60;
                case MAGIC.Magic2: return 100;
                case MAGIC.Magic3: return 200;
                case MAGIC.Magic4: return 300;
                case MAGIC.Magic5: return 400;
                case MAGIC.Magic6: return 500;
                case MAGIC.Magic7: return 500;
                case MAGIC.Magic8: return 600;
                case MAGIC.Magic9: return 800;
                case MAGIC.Magic10: return 800;
                case MAGIC.Magic11: return 1000;
                case MAGIC.Magic12: return 1350;
                case MAGIC.Magic13: return 1700;
                case MAGIC.Magic14: return 2000;
                case MAGIC.Magic15: return 2000;
                case MAGIC.Magic16: return 2700;
            }

            return 0;
        }
        
        /// <summary>
        /// Clears the slot and its icon together, so the null-icon test in DrawHUD stays correct.
        /// Numbers outside 1 to 4 do nothing. Stock and timers are not touched, and if the cleared
        /// kind is currently active its effect keeps running.
        /// </summary>
        public static void SetSlot2Empty(int SlotNumber)
        {
            switch (SlotNumber)
            {
                case 1: MagicSlot1 = MAGIC.NONE;
                    slot1Texture = null;
                    break;
                case 2: MagicSlot2 = MAGIC.NONE;
                    slot2Texture = null;
                    break;
                case 3: MagicSlot3 = MAGIC.NONE;
                    slot3Texture = null;
                    break;
                case 4: MagicSlot4 = MAGIC.NONE;
                    slot4Texture = null;
                    break;
            }
        }

        #region Update

        /// <summary>
        /// Call once per frame with the frame's elapsed time, in the same units as the recharge and
        /// effect constants. It moves the active particle with the ship, runs every timer down, and
        /// then ends the active kind once its effect timer is at zero or below.
        /// </summary>
        public static void Update(float elapsedTime)
        {
            // The particle follows the ship's world matrix only while an effect is running.
            if (currentMagic != MAGIC.NONE && MagicAmmoParticle != null)
            {
                MagicAmmoParticle.Update(elapsedTime,PlayerShip.getWorld());
            }

            // A timer stops at the first value at or below zero instead of being clamped. For
            // example, 0.2 left minus a 0.5 step gives -0.3. setMagicAmmo and the end test below
            // both compare with <= 0, so an overshoot still counts as ready or ended.
            if (RechargeTimerMagic1 > 0)
                RechargeTimerMagic1 -= elapsedTime;
            if (RechargeTimerMagic2 > 0)
                RechargeTimerMagic2 -= elapsedTime;
            if (RechargeTimerMagic3 > 0)
                RechargeTimerMagic3 -= elapsedTime;
            if (RechargeTimerMagic4 > 0)
                RechargeTimerMagic4 -= elapsedTime;
            if (RechargeTimerMagic5 > 0)
                RechargeTimerMagic5 -= elapsedTime;
            if (RechargeTimerMagic6 > 0)
                RechargeTimerMagic6 -= elapsedTime;
            if (RechargeTimerMagic7 > 0)
                RechargeTimerMagic7 -= elapsedTime;
            if (RechargeTimerMagic8 > 0)
                RechargeTimerMagic8 -= elapsedTime;
            if (RechargeTimerMagic9 > 0)
                RechargeTimerMagic9 -= elapsedTime;
            if (RechargeTimerMagic10 > 0)
                RechargeTimerMagic10 -= elapsedTime;
            if (RechargeTimerMagic11 > 0)
                RechargeTimerMagic11 -= elapsedTime;
            if (RechargeTimerMagic12 > 0)
                RechargeTimerMagic12 -= elapsedTime;
            if (RechargeTimerMagic13 > 0)
                RechargeTimerMagic13 -= elapsedTime;
            if (RechargeTimerMagic14 > 0)
                RechargeTimerMagic14 -= elapsedTime;
            if (RechargeTimerMagic15 > 0)
                RechargeTimerMagic15 -= elapsedTime;
            if (RechargeTimerMagic16 > 0)
                RechargeTimerMagic16 -= elapsedTime;

            // The effect timers of all kinds run down, not just the current one, so a kind that
            // was replaced keeps counting even though nothing checks it.
            if (EffectTimerMagic1 > 0)
                EffectTimerMagic1 -= elapsedTime;
            if (EffectTimerMagic2 > 0)
                EffectTimerMagic2 -= elapsedTime;
            if (EffectTimerMagic3 > 0)
                EffectTimerMagic3 -= elapsedTime;
            if (EffectTimerMagic4 > 0)
                EffectTimerMagic4 -= elapsedTime;
            if (EffectTimerMagic5 > 0)
                EffectTimerMagic5 -= elapsedTime;
            if (EffectTimerMagic6 > 0)
                EffectTimerMagic6 -= elapsedTime;
            if (EffectTimerMagic7 > 0)
                EffectTimerMagic7 -= elapsedTime;
            if (EffectTimerMagic8 > 0)
                EffectTimerMagic8 -= elapsedTime;
            if (EffectTimerMagic9 > 0)
                EffectTimerMagic9 -= elapsedTime;
            if (EffectTimerMagic10 > 0)
                EffectTimerMagic10 -= elapsedTime;
            if (EffectTimerMagic11 > 0)
                EffectTimerMagic11 -= elapsedTime;
            if (EffectTimerMagic12 > 0)
                EffectTimerMagic12 -= elapsedTime;
            if (EffectTimerMagic13 > 0)
                EffectTimerMagic13 -= elapsedTime;
            if (EffectTimerMagic14 > 0)
                EffectTimerMagic14 -= elapsedTime;
            if (EffectTimerMagic15 > 0)
                EffectTimerMagic15 -= elapsedTime;
            if (EffectTimerMagic16 > 0)
                EffectTimerMagic16 -= elapsedTime;

            // While currentMagic is NONE, getEffectTimer returns 0. This branch therefore runs on
            // every idle frame and keeps resetting oldMagic to NONE.
            if (getEffectTimer(currentMagic) <= 0)
            {
                oldMagic = currentMagic;
                currentMagic = MAGIC.NONE;
            }
        }

        /// <summary>
        /// Draws only while an effect is running and its kind has a particle. The leftover particle
        /// from an ended effect is not drawn.
        /// </summary>
        public static void DrawParticles()
        {
            if (currentMagic != MAGIC.NONE && MagicAmmoParticle != null)
            {
                MagicAmmoParticle.Draw();
            }
        }
        #endregion
        #region Graphical Presentation

        /// <summary>
        /// Builds a new menu on every call and fills it from the current stock; call it before the
        /// first DrawUpdate, Draw or checkIfScreenContainsMouse. Kind k's button sits at row
        /// (k+1)/2 using integer division and column (k-1)%2, so Magic5 is at (3,0) and Magic12 is
        /// at (6,1). A kind with no stock has its button disabled.
        /// </summary>
        public static void DrawInitialize()
        {
            weaponScreen = new Menu_Manager("magic screen");

            int number;

            number = Magic1.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(1, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo1", number.ToString());

            number = Magic2.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(1, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo2", number.ToString());

            number = Magic3.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(2, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo3", number.ToString());

            number = Magic4.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(2, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo4", number.ToString());

            number = Magic5.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(3, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo5", number.ToString());

            number = Magic6.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(3, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo6", number.ToString());

            number = Magic7.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(4, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo7", number.ToString());

            number = Magic8.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(4, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo8", number.ToString());

            number = Magic9.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(5, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo9", number.ToString());

            number = Magic10.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(5, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo10", number.ToString());

            number = Magic11.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(6, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo11", number.ToString());

            number = Magic12.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(6, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo12", number.ToString());
                                    
            number = Magic13.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(7, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo13", number.ToString());

            number = Magic14.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(7, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo14", number.ToString());
                        
            number = Magic15.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(8, 0);
            }
            weaponScreen.setTextBoxTextID("qty_ammo15", number.ToString());            

            number = Magic16.getCount();
            if (number == 0)
            {
                weaponScreen.disableButton(8, 1);
            }
            weaponScreen.setTextBoxTextID("qty_ammo16", number.ToString());



            // The gold amount, like the quantities above, is written once when the menu is built.
            // Changes while the menu is open show only after DrawInitialize runs again.
            weaponScreen.setTextBoxTextID("gold", PlayerShip.GoldCoins.ToString());
        }

        /// <summary>
        /// After this call, DrawUpdate, Draw and checkIfScreenContainsMouse throw
        /// NullReferenceException until DrawInitialize runs again.
        /// </summary>
        public static void DrawCleanUP()
        {
            weaponScreen = null;
        }

        /// <summary>
        /// Returns false only when the menu reports "CloseMenu", telling the caller to leave the
        /// screen; otherwise it returns true. A chosen kind arrives through Menu_Manager's static
        /// int variable, where -1 means no choice is waiting.
        /// </summary>
        public static bool DrawUpdate(ref GameStates gameState)
        {
            string MenuCommand = weaponScreen.Update(ref gameState);
            // Returns before the waiting choice is read, so a choice that arrives in the same
            // frame as closing is not handled in this call.
            if (MenuCommand == "CloseMenu")
            {
                return false;
            }

            int temp = Menu_Manager.getIntVar1();
            if (temp != -1)
            {
                // An index outside 1 to 16 becomes NONE. NONE equals any empty slot in the checks
                // below, so such an index returns early whenever a slot is empty.
                MAGIC weapon = getMagicFromInt(temp);

                // A kind that is already in a slot is not placed a second time.
                if (MagicSlot1 == weapon)
                {
                    return true;
                }
                if (MagicSlot2 == weapon)
                {
                    return true;
                }
                if (MagicSlot3 == weapon)
                {
                    return true;
                }
                if (MagicSlot4 == weapon)
                {
                    return true;
                }

                // The kind goes into the first empty slot in order 1 to 4, together with its icon.
                // When all four slots are full nothing is placed, and the reset below still
                // discards the choice.
                if (MagicSlot1 == MAGIC.NONE)
                {
                    MagicSlot1 = weapon;
                    slot1Texture = getIcon(MagicSlot1);
                }
                else
                    if (MagicSlot2 == MAGIC.NONE)
                    {
                        MagicSlot2 = weapon;
                        slot2Texture = getIcon(MagicSlot2);
                    }
                    else
                        if (MagicSlot3 == MAGIC.NONE)
                        {
                            MagicSlot3 = weapon;
                            slot3Texture = getIcon(MagicSlot3);
                        }
                        else
                            if (MagicSlot4 == MAGIC.NONE)
                            {
                                MagicSlot4 = weapon;
                                slot4Texture = getIcon(MagicSlot4);
                            }

                // Marks the choice as handled, so the next DrawUpdate does not place it again.
                Menu_Manager.setIntVar1(-1);
            }

            return true;
        }

        /// <summary>
        /// Needs the menu from DrawInitialize; the true argument is passed straight to
        /// Menu_Manager's Draw.
        /// </summary>
        public static void Draw()
        {
            weaponScreen.Draw(true);
        }

        /// <summary>
        /// Draws each filled slot at y 662 and x 257, 313, 367 or 425. A kind with no stock is
        /// tinted grey. Over each icon it draws a dark bar whose height shows the cooldown left,
        /// then the count in black at the icon's top-left corner. As with any SpriteBatch.Draw
        /// call, it must run between Begin and End on the batch passed in.
        /// </summary>
        public static void DrawHUD(ref SpriteBatch SB, ref SpriteFont SF)
        {
            float rechargeTime = 0;
            float rechargeTotal = 0;
            // White with alpha 200 out of 255 tints the black overlay so it sits over the icon at
            // that alpha.
            Color overlayColor = new Color(255,255,255,200);
            int height;

            int count = 0;
            // A null icon means an empty slot, so the count, recharge lookups and division below
            // run only for slots that hold a kind.
            if (slot1Texture != null)
            {
                count = getCount(MagicSlot1);

                // A grey icon marks a kind that is out of stock; setMagicAmmo refuses to fire it
                // in that state.
                if (count > 0)
                    SB.Draw(slot1Texture, new Vector2(257, 662), Color.White);
                else
                    SB.Draw(slot1Texture, new Vector2(257, 662), Color.Gray);

                rechargeTime = getRechargeTimer(MagicSlot1);
                rechargeTotal = getRechargeTime(MagicSlot1);
                // The expression reduces to timer / total * 40, and rechargeTotal is a float, so
                // this is not integer division. For Magic2 with a total of 9 and 4.5 left: 40 - (9
                // - 4.5) / 9 * 40 = 40 - 20 = 20 pixels, falling to 0 when the timer reaches 0.
                // The total is never 0 here, because a slot with an icon holds a kind whose
                // recharge constant is positive.
                height = (int)(40 - (rechargeTotal - rechargeTime) / rechargeTotal * 40);
                SB.Draw(blackOverlay, new Rectangle(257, 662, 40, height), overlayColor);

                // The count is drawn even when it is 0, on top of the grey tint.
                SB.DrawString(SF, count.ToString(), new Vector2(257, 662), Color.Black);
            }
            
            if (slot2Texture != null)
            {
                count = getCount(MagicSlot2);

                if (count > 0)
                    SB.Draw(slot2Texture, new Vector2(313, 662), Color.White);
                else
                    SB.Draw(slot2Texture, new Vector2(313, 662), Color.Gray);

                rechargeTime = getRechargeTimer(MagicSlot2);
                rechargeTotal = getRechargeTime(MagicSlot2);
                height = (int)(40 - (rechargeTotal - rechargeTime) / rechargeTotal * 40);
                SB.Draw(blackOverlay, new Rectangle(313, 662, 40, height), overlayColor);

                SB.DrawString(SF, count.ToString(), new Vector2(313, 662), Color.Black);
            }
            
            if (slot3Texture != null)
            {
                count = getCount(MagicSlot3);

                if (count > 0)
                    SB.Draw(slot3Texture, new Vector2(367, 662), Color.White);
                else
                    SB.Draw(slot3Texture, new Vector2(367, 662), Color.Gray);

                rechargeTime = getRechargeTimer(MagicSlot3);
                rechargeTotal = getRechargeTime(MagicSlot3);
                height = (int)(40 - (rechargeTotal - rechargeTime) / rechargeTotal * 40);
                SB.Draw(blackOverlay, new Rectangle(367, 662, 40, height), overlayColor);

                SB.DrawString(SF, count.ToString(), new Vector2(367, 662), Color.Black);
            }
            
            if (slot4Texture != null)
            {
                count = getCount(MagicSlot4);

                if (count > 0)
                    SB.Draw(slot4Texture, new Vector2(425, 662), Color.White);
                else
                    SB.Draw(slot4Texture, new Vector2(425, 662), Color.Gray);

                rechargeTime = getRechargeTimer(MagicSlot4);
                rechargeTotal = getRechargeTime(MagicSlot4);
                height = (int)(40 - (rechargeTotal - rechargeTime) / rechargeTotal * 40);
                SB.Draw(blackOverlay, new Rectangle(425, 662, 40, height), overlayColor);

                SB.DrawString(SF, count.ToString(), new Vector2(425, 662), Color.Black);
            }
        }

        /// <summary>
        /// Returns 0 for NONE, so an empty slot passes the cooldown test in setMagicAmmo; it is
        /// still blocked because its count is 0.
        /// </summary>
        private static float getRechargeTimer(MAGIC slot)
        {
            switch (slot)
            {
                case MAGIC.Magic1: return RechargeTimerMagic1;
                case MAGIC.Magic2: return RechargeTimerMagic2;
                case MAGIC.Magic3: return RechargeTimerMagic3;
                case MAGIC.Magic4: return RechargeTimerMagic4;
                case MAGIC.Magic5: return RechargeTimerMagic5;
                case MAGIC.Magic6: return RechargeTimerMagic6;
                case MAGIC.Magic7: return RechargeTimerMagic7;
                case MAGIC.Magic8: return RechargeTimerMagic8;
                case MAGIC.Magic9: return RechargeTimerMagic9;
                case MAGIC.Magic10: return RechargeTimerMagic10;
                case MAGIC.Magic11: return RechargeTimerMagic11;
                case MAGIC.Magic12: return RechargeTimerMagic12;
                case MAGIC.Magic13: return RechargeTimerMagic13;
                case MAGIC.Magic14: return RechargeTimerMagic14;
                case MAGIC.Magic15: return RechargeTimerMagic15;
                case MAGIC.Magic16: return RechargeTimerMagic16;
            }
            return 0;
        }

        /// <summary>
        /// Returns the full cooldown constant. NONE gives 0, which DrawHUD never divides by because
        /// it skips slots without an icon.
        /// </summary>
        private static int getRechargeTime(MAGIC slot)
        {
            switch (slot)
            {
                case MAGIC.Magic1: return RechargeTimeMagic1;
                case MAGIC.Magic2: return RechargeTimeMagic2;
                case MAGIC.Magic3: return RechargeTimeMagic3;
                case MAGIC.Magic4: return RechargeTimeMagic4;
                case MAGIC.Magic5: return RechargeTimeMagic5;
                case MAGIC.Magic6: return RechargeTimeMagic6;
                case MAGIC.Magic7: return RechargeTimeMagic7;
                case MAGIC.Magic8: return RechargeTimeMagic8;
                case MAGIC.Magic9: return RechargeTimeMagic9;
                case MAGIC.Magic10: return RechargeTimeMagic10;
                case MAGIC.Magic11: return RechargeTimeMagic11;
                case MAGIC.Magic12: return RechargeTimeMagic12;
                case MAGIC.Magic13: return RechargeTimeMagic13;
                case MAGIC.Magic14: return RechargeTimeMagic14;
                case MAGIC.Magic15: return RechargeTimeMagic15;
                case MAGIC.Magic16: return RechargeTimeMagic16;
            }
            return 0;
        }

        /// <summary>
        /// Returning 0 for NONE is what lets the end test in Update fire on idle frames.
        /// </summary>
        private static float getEffectTimer(MAGIC slot)
        {
            switch (slot)
            {
                case MAGIC.Magic1: return EffectTimerMagic1;
                case MAGIC.Magic2: return EffectTimerMagic2;
                case MAGIC.Magic3: return EffectTimerMagic3;
                case MAGIC.Magic4: return EffectTimerMagic4;
                case MAGIC.Magic5: return EffectTimerMagic5;
                case MAGIC.Magic6: return EffectTimerMagic6;
                case MAGIC.Magic7: return EffectTimerMagic7;
                case MAGIC.Magic8: return EffectTimerMagic8;
                case MAGIC.Magic9: return EffectTimerMagic9;
                case MAGIC.Magic10: return EffectTimerMagic10;
                case MAGIC.Magic11: return EffectTimerMagic11;
                case MAGIC.Magic12: return EffectTimerMagic12;
                case MAGIC.Magic13: return EffectTimerMagic13;
                case MAGIC.Magic14: return EffectTimerMagic14;
                case MAGIC.Magic15: return EffectTimerMagic15;
                case MAGIC.Magic16: return EffectTimerMagic16;
            }
            return 0;
        }

        /// <summary>
        /// Returns the display name only, or an empty string for NONE. Some names differ in case
        /// from the slot overload below, for example "star blaze" here and "Star Blaze" there.
        /// </summary>
        public static string getMagicName(MAGIC magic)
        {
            switch (magic)
            {
                case MAGIC.Magic1: return "star blaze";
                case MAGIC.Magic2: return "Zeus fury";
                case MAGIC.Magic3: return "Saviour Minora";
                case MAGIC.Magic4: return "Golden Touch";
                case MAGIC.Magic5: return "Heeate's anger";
                case MAGIC.Magic6: return "Venom Mist";
                case MAGIC.Magic7: return "Avenger";
                case MAGIC.Magic8: return "Protector";
                case MAGIC.Magic9: return "Nightmare";
                case MAGIC.Magic10: return "Iron Soul";
                case MAGIC.Magic11: return "obsidian heart";
                case MAGIC.Magic12: return "Angel Light";
                case MAGIC.Magic13: return "Poseidon's Wrath";
                case MAGIC.Magic14: return "Saviour Majora";
                case MAGIC.Magic15: return "Tempest";
                case MAGIC.Magic16: return "Nemesis";
            }
            return "";
        }

        /// <summary>
        /// Finds the kind held in the given slot and returns its name with a short effect text. Any
        /// slot number other than 2, 3 or 4, including 0 or 5, falls back to slot 1. An empty slot
        /// gives an empty string.
        /// </summary>
        public static string getMagicName(int slot)
        {
            MAGIC temp = MagicSlot1;
            if (slot == 2)
                temp = MagicSlot2;
            else if (slot == 3)
                temp = MagicSlot3;
            else if (slot == 4)
                temp = MagicSlot4;
                    
            switch (temp)
            {
                case MAGIC.Magic1: return "Star Blaze: Speed boost";
                case MAGIC.Magic2: return "Zeus fury: Launch fire on enemies";
                case MAGIC.Magic3: return "Saviour Minora: Heal merchant";
                case MAGIC.Magic4: return "Golden Touch: Heal ship";
                case MAGIC.Magic5: return "Heeate's anger: Cannon damage X2";
                case MAGIC.Magic6: return "Venom Mist: Slowly eats enemy HP";
                case MAGIC.Magic7: return "Avenger: Cannon with slime"; 
                case MAGIC.Magic8: return "Protector: Prevent Stealing"; 
                case MAGIC.Magic9: return "Nightmare: Freeze enemies"; 
                case MAGIC.Magic10: return "Iron Soul: Create fog around ship"; 
                case MAGIC.Magic11: return "obsidian heart: Invulnerable ship";
                case MAGIC.Magic12: return "Angel Light: Absorbs damage to HP"; 
                case MAGIC.Magic13: return "Poseidon's Wrath: Sink enemies";
                case MAGIC.Magic14: return "Saviour Majora: Heal merchant & ship";
                case MAGIC.Magic15: return "Tempest: Call hurricane"; 
                case MAGIC.Magic16: return "Nemesis: Break all enemy cannons";  
            }
            return "";
        }

        /// <summary>
        /// Needs the menu from DrawInitialize; between DrawCleanUP and the next DrawInitialize it
        /// throws NullReferenceException.
        /// </summary>
        public static bool checkIfScreenContainsMouse()
        {
            return weaponScreen.isMouseONMenu();
        }

        /// <summary>
        /// The inverse of getIntFromMagic for 1 to 16. Anything else, including 0 and the -1 that
        /// save writes for an empty slot, gives NONE.
        /// </summary>
        public static MAGIC getMagicFromInt(int index)
        {
            switch (index)
            {
                case 1: return MAGIC.Magic1;
                case 2: return MAGIC.Magic2;
                case 3: return MAGIC.Magic3;
                case 4: return MAGIC.Magic4;
                case 5: return MAGIC.Magic5;
                case 6: return MAGIC.Magic6;
                case 7: return MAGIC.Magic7;
                case 8: return MAGIC.Magic8;
                case 9: return MAGIC.Magic9;
                case 10: return MAGIC.Magic10;
                case 11: return MAGIC.Magic11;
                case 12: return MAGIC.Magic12;
                case 13: return MAGIC.Magic13;
                case 14: return MAGIC.Magic14;
                case 15: return MAGIC.Magic15;
                case 16: return MAGIC.Magic16;
            }
            return MAGIC.NONE;
        }

        /// <summary>
        /// NONE and unlisted values map to -1, which is what save writes for an empty slot and what
        /// getMagicFromInt turns back into NONE.
        /// </summary>
        public static int getIntFromMagic(MAGIC MagicIndex)
        {
            switch (MagicIndex)
            {
                case MAGIC.Magic1: return 1;
                case MAGIC.Magic2: return 2;
                case MAGIC.Magic3: return 3;
                case MAGIC.Magic4: return 4;
                case MAGIC.Magic5: return 5;
                case MAGIC.Magic6: return 6;
                case MAGIC.Magic7: return 7;
                case MAGIC.Magic8: return 8;
                case MAGIC.Magic9: return 9;
                case MAGIC.Magic10: return 10;
                case MAGIC.Magic11: return 11;
                case MAGIC.Magic12: return 12;
                case MAGIC.Magic13: return 13;
                case MAGIC.Magic14: return 14;
                case MAGIC.Magic15: return 15;
                case MAGIC.Magic16: return 16;
            }
            return -1;
        }

        /// <summary>
        /// Loads the icon through Asset_Handler each time a slot is filled or loaded. NONE gives
        /// null, which keeps the icons of empty slots null.
        /// </summary>
        private static Texture2D getIcon(MAGIC item)
        {
            switch (item)
            {
                case MAGIC.Magic1: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo1.xnb");
                case MAGIC.Magic2: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo2.xnb");
                case MAGIC.Magic3: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo3.xnb");
                case MAGIC.Magic4: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo4.xnb");
                case MAGIC.Magic5: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo5.xnb");
                case MAGIC.Magic6: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo6.xnb");
                case MAGIC.Magic7: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo7.xnb");
                case MAGIC.Magic8: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo8.xnb");
                case MAGIC.Magic9: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo9.xnb");
                case MAGIC.Magic10: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo10.xnb");
                case MAGIC.Magic11: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo11.xnb");
                case MAGIC.Magic12: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo12.xnb");
                case MAGIC.Magic13: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo13.xnb");
                case MAGIC.Magic14: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo14.xnb");
                case MAGIC.Magic15: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo15.xnb");
                case MAGIC.Magic16: return Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\ammo16.xnb");
            }
            return null;
        }

        #endregion
    }
}
