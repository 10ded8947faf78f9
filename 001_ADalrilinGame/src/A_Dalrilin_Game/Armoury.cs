/*
 * Tracks the player's cannonball stock as sixteen per-type inventory entries plus a four-slot
 * quick bar drawn on the HUD, all held in static fields that every caller shares. One of the two
 * Initialize overloads must run first: the parameterless one sets up a new game, and the
 * StreamReader one restores the exact line layout that save writes. Buying, selling, firing and
 * stock checks map a CANNON value to its entry through parallel switch statements, using the fixed
 * prices from getPrice. The weapon screen menu is built by DrawInitialize, driven by DrawUpdate
 * and Draw, and released by DrawCleanUP, while DrawHUD paints the four slots and the selection
 * box.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace A_Dalrilin_Game
{
    static class Armoury
    {
        //contains inventory of cannons
        private static Inventory_Item Cannon1;
        private static Inventory_Item Cannon2;
        private static Inventory_Item Cannon3;
        private static Inventory_Item Cannon4;
        private static Inventory_Item Cannon5;
        private static Inventory_Item Cannon6;
        private static Inventory_Item Cannon7;
        private static Inventory_Item Cannon8;
        private static Inventory_Item Cannon9;
        private static Inventory_Item Cannon10;
        private static Inventory_Item Cannon11;
        private static Inventory_Item Cannon12;
        private static Inventory_Item Cannon13;
        private static Inventory_Item Cannon14;
        private static Inventory_Item Cannon15;
        private static Inventory_Item Cannon16;
        /// <summary>
        /// Capacity passed to every BuyItems and calculateMaxPossibleBuy call. Initialize sets it
        /// to 50, setNUMBER_OF_SLOTS raises it to 100, and the StreamReader overload restores
        /// whatever save wrote.
        /// </summary>
        private static int NUMBER_OF_SLOTS;

        // Drawing Related Stuffs
        private static PhantasmLib.Menu_Manager weaponScreen;
        //cannon items in each slot
        private static CANNON cannonSlot1;
        private static CANNON cannonSlot2;
        private static CANNON cannonSlot3;
        private static CANNON cannonSlot4;
        //textures for each slot
        private static Microsoft.Xna.Framework.Graphics.Texture2D slot1Texture;
        private static Microsoft.Xna.Framework.Graphics.Texture2D slot2Texture;
        private static Microsoft.Xna.Framework.Graphics.Texture2D slot3Texture;
        private static Microsoft.Xna.Framework.Graphics.Texture2D slot4Texture;
        //selection texture overlaid on selected slot
        private static Texture2D selection;
        /// <summary>
        /// Number of the selected quick-bar slot, 1 to 4 when a slot is selected. SetSlot2Empty
        /// sets it to 0 when it clears the selected slot, and every lookup keyed on it returns 0 or
        /// -1 for values outside 1 to 4.
        /// </summary>
        private static UInt32 CurrentSlot = 0;
        /// <summary>
        /// Initialize the Armoury
        /// </summary>
        public static void Initialize()
        {
            // New games start at the lower capacity of 50; SlotsUpgraded reports true only once
            // this is exactly 100.
            NUMBER_OF_SLOTS = 50;
            // Each of the sixteen types gets its own default-constructed entry. The switch
            // statements below dereference these fields, so calling them before either Initialize
            // would throw a NullReferenceException.
            Cannon1 = new Inventory_Item();
            Cannon2 = new Inventory_Item();
            Cannon3 = new Inventory_Item();
            Cannon4 = new Inventory_Item();
            Cannon5 = new Inventory_Item();
            Cannon6 = new Inventory_Item();
            Cannon7 = new Inventory_Item();
            Cannon8 = new Inventory_Item();
            Cannon9 = new Inventory_Item();
            Cannon10 = new Inventory_Item();
            Cannon11 = new Inventory_Item();
            Cannon12 = new Inventory_Item();
            Cannon13 = new Inventory_Item();
            Cannon14 = new Inventory_Item();
            Cannon15 = new Inventory_Item();
            Cannon16 = new Inventory_Item();
            // All four slots are cleared first, so slots 2 to 4 start empty with null textures,
            // which DrawHUD treats as nothing to draw.
            cannonSlot1 = CANNON.NONE;
            cannonSlot2 = CANNON.NONE;
            cannonSlot3 = CANNON.NONE;
            cannonSlot4 = CANNON.NONE;
            slot1Texture = null;
            slot2Texture = null;
            slot3Texture = null;
            slot4Texture = null;
            // Only slot 1 is pre-filled, with the basic cannon, and its icon is loaded to match.
            cannonSlot1 = CANNON.Cannon1;
            slot1Texture = getIcon(cannonSlot1);

            CurrentSlot = 1; //default to first slot filled = 1st slot
            // Both Initialize overloads load the selection overlay, because DrawHUD passes it
            // straight to SpriteBatch.Draw for the selected slot.
            selection = PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\selection.xnb");
        }

        /// <summary>
        /// Sets the capacity to 100 every time it is called, so a second call has no further
        /// effect; save writes the new value out.
        /// </summary>
        public static void setNUMBER_OF_SLOTS()
        {        
                NUMBER_OF_SLOTS = 100;
        }

        /// <summary>
        /// True only when the capacity is exactly 100, so a loaded file holding any other number
        /// reads as not upgraded.
        /// </summary>
        public static bool SlotsUpgraded()
        {
            if (NUMBER_OF_SLOTS == 100)
                return true;
            else
                return false;
        }

        /// <summary>
        /// initialize armoury with existing values from the file
        /// </summary>
        /// <param name="reader"></param>
        public static void Initialize(ref System.IO.StreamReader reader)
        {
            // The file must match save line for line: the capacity, then a count line and a price
            // line for each of the sixteen types in order, then four slot indices, then the
            // selected slot, 38 lines in all. Every line except the last goes through
            // TextParser.getIntFromString.
            NUMBER_OF_SLOTS = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            // save writes the count before the average price, so the first line of each pair is
            // read as number and the second as price. They are then passed to the constructor in
            // price, number order.
            int number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            int price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon1 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon2 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon3 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon4 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon5 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon6 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon7 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon8 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon9 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon10 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon11 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon12 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon13 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon14 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon15 = new Inventory_Item(price, number);
            number = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            price = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            Cannon16 = new Inventory_Item(price, number);

            // Slot lines hold the 1 to 16 index from getIntFromCannon. A saved 0, or any value
            // outside 1 to 16, becomes CANNON.NONE, for which getIcon returns null, so that slot
            // restores as empty.
            int index = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            cannonSlot1 = getCannonFromInt(ref index);
            slot1Texture = getIcon(cannonSlot1);

            index = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            cannonSlot2 = getCannonFromInt(ref index);
            slot2Texture = getIcon(cannonSlot2);

            index = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            cannonSlot3 = getCannonFromInt(ref index);
            slot3Texture = getIcon(cannonSlot3);


            index = PhantasmLib.TextParser.getIntFromString(reader.ReadLine());
            cannonSlot4 = getCannonFromInt(ref index);
            slot4Texture = getIcon(cannonSlot4);

            // Unlike the other lines, the selected slot is parsed with UInt32.Parse under the
            // invariant culture. A missing line (null from ReadLine) or a negative or non-numeric
            // value throws here instead of going through TextParser.
            CurrentSlot = UInt32.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            selection = PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Content\\HUD\\selection.xnb");
        }

        /// <summary>
        /// buys x number of cannons
        /// </summary>
        /// <param name="item">cannon</param>
        /// <param name="number">number of cannons to buy</param>
        /// <returns>number of cannons bought</returns>
        public static int BuyItem(CANNON item, int number)
        {
            // Stays 0 for CANNON.NONE or any value the switch does not list, so the caller sees
            // nothing bought.
            int temp = 0;

            //get price of the weapon
            int price = getPrice(item);

            // Routes to the matching entry with the requested number, the unit price and the
            // current capacity; the returned number comes from Inventory_Item.BuyItems.
            switch (item)
            {
                case CANNON.Cannon1:
                    temp = Cannon1.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon2:
                    temp = Cannon2.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon3:
                    temp = Cannon3.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon4:
                    temp = Cannon4.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon5:
                    temp = Cannon5.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon6:
                    temp = Cannon6.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon7:
                    temp = Cannon7.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon8:
                    temp = Cannon8.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon9:
                    temp = Cannon9.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon10:
                    temp = Cannon10.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon11:
                    temp = Cannon11.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon12:
                    temp = Cannon12.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon13:
                    temp = Cannon13.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon14:
                    temp = Cannon14.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon15:
                    temp = Cannon15.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon16:
                    temp = Cannon16.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;
                default:
                    break;
            }
            return temp;
        }
        /// <summary>
        /// sell N number of cannons
        /// </summary>
        /// <param name="item"></param>
        /// <param name="number"></param>
        /// <returns>result of selling the cannons</returns>
        public static Int32 SellItems(CANNON item, Int32 number)
        {
            // Uses the same list price as buying. DeductCountFromFiring also comes through here,
            // with number set to 1, to spend one shot.
            Int32 ret = 0;
            int price = getPrice(item);
            // An unknown item falls to default and returns 0 without touching any entry.
            switch (item)
            {
                case CANNON.Cannon1:
                    ret = Cannon1.SellItems(number,price);
                    break;
                case CANNON.Cannon2:
                    ret = Cannon2.SellItems(number, price);
                    break;
                case CANNON.Cannon3:
                    ret = Cannon3.SellItems(number, price);
                    break;
                case CANNON.Cannon4:
                    ret = Cannon4.SellItems(number, price);
                    break;
                case CANNON.Cannon5:
                    ret = Cannon5.SellItems(number, price);
                    break;
                case CANNON.Cannon6:
                    ret = Cannon6.SellItems(number, price);
                    break;
                case CANNON.Cannon7:
                    ret = Cannon7.SellItems(number, price);
                    break;
                case CANNON.Cannon8:
                    ret = Cannon8.SellItems(number, price);
                    break;
                case CANNON.Cannon9:
                    ret = Cannon9.SellItems(number, price);
                    break;
                case CANNON.Cannon10:
                    ret = Cannon10.SellItems(number, price);
                    break;
                case CANNON.Cannon11:
                    ret = Cannon11.SellItems(number, price);
                    break;
                case CANNON.Cannon12:
                    ret = Cannon12.SellItems(number, price);
                    break;
                case CANNON.Cannon13:
                    ret = Cannon13.SellItems(number, price);
                    break;
                case CANNON.Cannon14:
                    ret = Cannon14.SellItems(number, price);
                    break;
                case CANNON.Cannon15:
                    ret = Cannon15.SellItems(number, price);
                    break;
                case CANNON.Cannon16:
                    ret = Cannon16.SellItems(number, price);
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Asks the matching entry for its largest possible purchase at the list price and current
        /// capacity. For example, before the upgrade the Cannon3 entry is asked with 133 and 50.
        /// CANNON.NONE returns 0.
        /// </summary>
        public static int getMaxBuyNumber(CANNON item)
        {
            int ret = 0;
            int price = getPrice(item);
            switch (item)
            {
                case CANNON.Cannon1:
                    ret = Cannon1.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon2:
                    ret = Cannon2.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon3:
                    ret = Cannon3.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon4:
                    ret = Cannon4.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon5:
                    ret = Cannon5.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon6:
                    ret = Cannon6.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon7:
                    ret = Cannon7.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon8:
                    ret = Cannon8.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon9:
                    ret = Cannon9.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon10:
                    ret = Cannon10.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon11:
                    ret = Cannon11.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon12:
                    ret = Cannon12.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon13:
                    ret = Cannon13.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon14:
                    ret = Cannon14.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon15:
                    ret = Cannon15.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                case CANNON.Cannon16:
                    ret = Cannon16.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Changes the currently selected slot
        /// </summary>
        /// <param name="slotID">slot to select</param>
        public static void setCurrentSlot(UInt32 slotID)
        {
            // Accepts any value. Anything outside 1 to 4 makes getCurrentCannon() return 0,
            // getCountCurrentSlot return -1 and DrawHUD draw no selection box.
            CurrentSlot = slotID;
        }

        /// <summary>
        /// Cycle to the next non-empty Cannonball slot
        /// </summary>
        /// <returns>returns the current slot</returns>
        public static UInt32 CycleSlot()
        {
            // Walks the slots after CurrentSlot, wrapping past 4, and returns the first one whose
            // cannon has stock. Example: CurrentSlot is 2, slots 3 and 4 have no stock and slot 1
            // does. temp goes 3, then 4, then 5 wraps to 0 (getCurrentCannon(0) is always 0), then
            // 1, which is returned. CurrentSlot itself is left unchanged; the caller must pass the
            // result to setCurrentSlot.
            for (UInt32 temp = CurrentSlot + 1; temp != CurrentSlot; temp++)
            {
                if (temp > 4)//cycles around
                    temp = 0;
                // This check only matters when CurrentSlot is 0. The wrap sets temp to 0 after the
                // for condition was tested, so without this break the walk would keep circling.
                if (temp == CurrentSlot)
                    break;
                if (getCurrentCannon(((int)temp)) != 0)
                {
                    return temp;
                }
            }
            // Reached when no other slot has stock, even if the current slot still has some. 0 is
            // not a slot number, so callers get no selection back.
            return 0;
        }


        /// <summary>
        /// saves all the contents of the armoury
        /// </summary>
        /// <param name="writer"></param>
        public static void save(ref System.IO.StreamWriter writer)
        {
            //write first line
            writer.WriteLine(NUMBER_OF_SLOTS);
            
            // Each type writes two lines, count then average price, in Cannon1 to Cannon16 order.
            // The StreamReader Initialize reads the pairs back in this order, so reordering either
            // side shifts every later value.
            int count = Cannon1.getCount();
            int AveragePrice = Cannon1.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon2.getCount();
            AveragePrice = Cannon2.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon3.getCount();
            AveragePrice = Cannon3.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon4.getCount();
            AveragePrice = Cannon4.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon5.getCount();
            AveragePrice = Cannon5.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon6.getCount();
            AveragePrice = Cannon6.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon7.getCount();
            AveragePrice = Cannon7.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon8.getCount();
            AveragePrice = Cannon8.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon9.getCount();
            AveragePrice = Cannon9.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon10.getCount();
            AveragePrice = Cannon10.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon11.getCount();
            AveragePrice = Cannon11.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon12.getCount();
            AveragePrice = Cannon12.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon13.getCount();
            AveragePrice = Cannon13.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon14.getCount();
            AveragePrice = Cannon14.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon15.getCount();
            AveragePrice = Cannon15.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            count = Cannon16.getCount();
            AveragePrice = Cannon16.getAveragePrice();
            writer.WriteLine(count);
            writer.WriteLine(AveragePrice);

            //write the slots
            uint index = getIntFromCannon(cannonSlot1);
            // Slots are saved as 1 to 16 type indices, with 0 for an empty slot, so loading can
            // map them back through getCannonFromInt.
            writer.WriteLine(index.ToString());

            index = getIntFromCannon(cannonSlot2);
            writer.WriteLine(index.ToString());

            index = getIntFromCannon(cannonSlot3);
            writer.WriteLine(index.ToString());

            index = getIntFromCannon(cannonSlot4);
            writer.WriteLine(index.ToString());

            // The selected slot is written last, as the 38th line, to match the UInt32.Parse read
            // at the end of loading. The writer is neither flushed nor closed here.
            writer.WriteLine(CurrentSlot.ToString());

        }

        /// <summary>
        /// Checks whether or not you have the following cannonball
        /// </summary>
        /// <param name="item">the cannonball to check</param>
        /// <returns>whether or not you have it</returns>
        public static bool has(CANNON item)
        {
            // True when the matching entry's count is above zero; CANNON.NONE and unlisted values
            // fall through to false.
            switch (item)
            {
                case CANNON.Cannon1:
                    if (Cannon1.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon2:
                    if (Cannon2.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon3:
                    if (Cannon3.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon4:
                    if (Cannon4.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon5:
                    if (Cannon5.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon6:
                    if (Cannon6.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon7:
                    if (Cannon7.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon8:
                    if (Cannon8.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon9:
                    if (Cannon9.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon10:
                    if (Cannon10.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon11:
                    if (Cannon11.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon12:
                    if (Cannon12.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon13:
                    if (Cannon13.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon14:
                    if (Cannon14.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon15:
                    if (Cannon15.getCount() > 0)
                        return true;
                    break;
                case CANNON.Cannon16:
                    if (Cannon16.getCount() > 0)
                        return true;
                    break;
                default:
                    break;
            }
            return false;
        }
       
        /// <summary>
        /// Chceck whether or not the user has 5 or more cannonballs
        /// </summary>
        /// <returns></returns>
        public static bool has5orMore()
        {
            // Counts how many of the sixteen types have any stock, not how many cannonballs there
            // are in total. For example, 200 of Cannon1 alone gives c = 1.
            int c = 0;
            if (Cannon1.getCount() > 0)
                ++c;
            if (Cannon2.getCount() > 0)
                ++c;
            if (Cannon3.getCount() > 0)
                ++c;
            if (Cannon4.getCount() > 0)
                ++c;
            if (Cannon5.getCount() > 0)
                ++c;
            if (Cannon6.getCount() > 0)
                ++c;
            if (Cannon7.getCount() > 0)
                ++c;
            if (Cannon8.getCount() > 0)
                ++c;
            if (Cannon9.getCount() > 0)
                ++c;
            if (Cannon10.getCount() > 0)
                ++c;
            if (Cannon11.getCount() > 0)
                ++c;
            if (Cannon12.getCount() > 0)
                ++c;
            if (Cannon13.getCount() > 0)
                ++c;
            if (Cannon14.getCount() > 0)
                ++c;
            if (Cannon15.getCount() > 0)
                ++c;
            if (Cannon16.getCount() > 0)
                ++c;
            // c > 4 means at least five distinct types are in stock.
            if (c > 4)
            {
                return true;
            }
            return false;
        }


        #region Access Functions

        /// <summary>
        /// refer to getCurrentCannon(int slot) for ID tables
        /// </summary>
        /// <param name="slot">slot to get type of cannon from</param>
        /// <returns>type of cannon in the specified slot</returns>
        public static String getCannonName(Int32 slot)
        {
            // Any slot number other than 2, 3 or 4, including 0 and out-of-range values, falls
            // back to slot 1.
            CANNON cannon = cannonSlot1;
            if (slot == 2)
                cannon = cannonSlot2;
            else if (slot == 3)
                cannon = cannonSlot3;
            else if (slot == 4)
                cannon = cannonSlot4;

            // The name depends only on the slot's type, not on its stock; an empty slot
            // (CANNON.NONE) yields the empty string.
            switch (cannon)
            {
                case CANNON.Cannon1:
                    return "Ordinary Cannon";
                case CANNON.Cannon2:
                    return "Hell Fire: Cannons with Fire";
                case CANNON.Cannon3:
                    return "Hail Storm: Cannons with Ice";
                case CANNON.Cannon4:
                    return "Sunrise: Cannons with Holy Power";
                case CANNON.Cannon5:
                    return "Malign Avenger: Dark Power";
                case CANNON.Cannon6:
                    return "Desc. Star: Render Enemy Immovable";
                case CANNON.Cannon7:
                    return "Steel Crushed: 2 Cannons at a time";
                case CANNON.Cannon8:
                    return "Black Triumph: Fire & Holy Power";
                case CANNON.Cannon9:
                    return "Freezing Death: Ice & Darkness Power";
                case CANNON.Cannon10:
                    return "Chaos Doom: Shoot in all direction";
                case CANNON.Cannon11:
                    return "Dazzler: Blind Enemies with light";
                case CANNON.Cannon12:
                    return "Steel Reaper: 4 Cannons at a time";
                case CANNON.Cannon13:
                    return "Gaias Grip: Freeze Enemies";
                case CANNON.Cannon14:
                    return "Vermin Fang: Slowly eats enemy's HP";
                case CANNON.Cannon15:
                    return "Devastator: Destroys Enemy's Magic";
                case CANNON.Cannon16:
                    return "Warthorn: fire,ice,holy,dark & slime";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Get the cannon in the current slot
        /// </summary>
        /// <returns>returns cannon in the current slot</returns>
        public static UInt32 getCurrentCannon(int slot)
        {
            // Returns the slot's 1 to 16 type index only while that type still has stock. A slot
            // whose type has run out reads as 0, the same as an empty slot or a number outside 1
            // to 4. CycleSlot relies on this to skip slots it cannot fire from.
            if (slot == 1)
            {
                if (getCount(cannonSlot1) > 0)
                    return getIntFromCannon(cannonSlot1);
                else
                    return 0;
            }
            else if (slot == 2)
            {
                if (getCount(cannonSlot2) > 0)
                    return getIntFromCannon(cannonSlot2);
                else
                    return 0;
            }
            else if (slot == 3)
            {
                if (getCount(cannonSlot3) > 0)
                    return getIntFromCannon(cannonSlot3);
                else
                    return 0;
            }
            else if (slot == 4)
            {
                if (getCount(cannonSlot4) > 0)
                    return getIntFromCannon(cannonSlot4);
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Same rule as the overload above, applied to CurrentSlot: it returns 0 when no slot is
        /// selected, the slot is empty, or its type is out of stock.
        /// </summary>
        public static UInt32 getCurrentCannon()
        {
            if (CurrentSlot == 1)
            {
                if (getCount(cannonSlot1) > 0)
                    return getIntFromCannon(cannonSlot1);
                else
                    return 0;
            }
            else if (CurrentSlot == 2)
            {
                if (getCount(cannonSlot2) > 0)
                    return getIntFromCannon(cannonSlot2);
                else
                    return 0;
            }
            else if (CurrentSlot == 3)
            {
                if (getCount(cannonSlot3) > 0)
                    return getIntFromCannon(cannonSlot3);
                else
                    return 0;
            }
            else if (CurrentSlot == 4)
            {
                if (getCount(cannonSlot4) > 0)
                    return getIntFromCannon(cannonSlot4);
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Maps a 1 to 16 index, such as one returned by getCurrentCannon(), back to its type and
        /// removes one through SellItems, discarding the result. An index outside 1 to 16 maps to
        /// CANNON.NONE, which SellItems ignores.
        /// </summary>
        public static void DeductCountFromFiring(int ID)
        {
            CANNON cannon = getCannonFromInt(ref ID);
            SellItems(cannon, 1);
        }


        /// <summary>
        /// Returns the stock of the selected slot's type: 0 for an empty slot, because getCount of
        /// NONE is 0, and -1 when CurrentSlot is outside 1 to 4. Callers can therefore tell "no
        /// selection" apart from "no ammunition".
        /// </summary>
        public static int getCountCurrentSlot()
        {
            if (CurrentSlot == 1)
                return getCount(cannonSlot1);
            else if (CurrentSlot == 2)
                return getCount(cannonSlot2);
            else if (CurrentSlot == 3)
                return getCount(cannonSlot3);
            else if (CurrentSlot == 4)
                return getCount(cannonSlot4);
            else
                return -1;
        }
        /// <summary>
        /// Checks how many of the following item you have
        /// </summary>
        /// <param name="item">the item you wish to check</param>
        /// <returns>the quantity of the item in your inventory</returns>
        public static int getCount(CANNON item)
        {
            // Each case reads the per-type entry. CANNON.NONE returns 0, which is why empty HUD
            // slots count as zero in DrawHUD and the slot lookups.
            switch (item)
            {
                case CANNON.Cannon1:
                    return Cannon1.getCount();
                case CANNON.Cannon2:
                    return Cannon2.getCount();
                case CANNON.Cannon3:
                    return Cannon3.getCount();
                case CANNON.Cannon4:
                    return Cannon4.getCount();
                case CANNON.Cannon5:
                    return Cannon5.getCount();
                case CANNON.Cannon6:
                    return Cannon6.getCount();
                case CANNON.Cannon7:
                    return Cannon7.getCount();
                case CANNON.Cannon8:
                    return Cannon8.getCount();
                case CANNON.Cannon9:
                    return Cannon9.getCount();
                case CANNON.Cannon10:
                    return Cannon10.getCount();
                case CANNON.Cannon11:
                    return Cannon11.getCount();
                case CANNON.Cannon12:
                    return Cannon12.getCount();
                case CANNON.Cannon13:
                    return Cannon13.getCount();
                case CANNON.Cannon14:
                    return Cannon14.getCount();
                case CANNON.Cannon15:
                    return Cannon15.getCount();
                case CANNON.Cannon16:
                    return Cannon16.getCount();
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Gets the price of the following cannon
        /// </summary>
        /// <param name="item">the cannon to check price of</param>
        /// <returns></returns>
        public static UInt16 getPrice(CANNON item)
        {
            // Fixed list prices rise from 18 for Cannon1 to 1200 for Cannon16, and CANNON.NONE
            // gets 0. The same values are used for buying, selling and the maximum-purchase
            // calculation.
            switch (item)
            {
                case CANNON.Cannon1:
                    return 18;
                case CANNON.Cannon2:
                    return 88;
                case CANNON.Cannon3:
                    return 133;
                case CANNON.Cannon4:
                    return 220;
                case CANNON.Cannon5:
                    return 260;
                case CANNON.Cannon6:
                    return 300;
                case CANNON.Cannon7:
                    return 360;
                case CANNON.Cannon8:
                    return 440;
                case CANNON.Cannon9:
                    return 480;
                case CANNON.Cannon10:
                    return 560;
                case CANNON.Cannon11:
                    return 620;
                case CANNON.Cannon12:
                    return 740;
                case CANNON.Cannon13:
                    return 840;
                case CANNON.Cannon14:
                    return 920;
                case CANNON.Cannon15:
                    return 1040;
                case CANNON.Cannon16:
                    return 1200;
                default:
                    return 0;
            }
        }
        #endregion

        #region Menu Drawing Stuffs
        /// <summary>
        /// initialize the menu
        /// </summary>
        public static void DrawInitialize()
        {
            // Builds a fresh menu on every call. Draw, DrawUpdate and checkIfScreenContainsMouse
            // all use weaponScreen, so this must have run since the last DrawCleanUP.
            weaponScreen = new PhantasmLib.Menu_Manager("weapon screen");

            //update the quantity in menu
            int t = Cannon1.getCount();
            // Buttons are laid out two per row: cannon n sits at row (n + 1) / 2 and column (n -
            // 1) % 2, so Cannon5 is (3, 0) and Cannon16 is (8, 1). A type with zero stock has its
            // button disabled.
            if (t == 0)
                weaponScreen.disableButton(1, 0);
            // Quantity boxes are addressed by the text IDs qty_cannon1 to qty_cannon16 and always
            // receive the current count, including 0.
            weaponScreen.setTextBoxTextID("qty_cannon1", t.ToString());

            t = Cannon2.getCount();
            if (t == 0)
                weaponScreen.disableButton(1, 1);
            weaponScreen.setTextBoxTextID("qty_cannon2", t.ToString());

            t = Cannon3.getCount();
            if (t == 0)
                weaponScreen.disableButton(2, 0);
            weaponScreen.setTextBoxTextID("qty_cannon3", t.ToString());

            t = Cannon4.getCount();
            if (t == 0)
                weaponScreen.disableButton(2, 1);
            weaponScreen.setTextBoxTextID("qty_cannon4", t.ToString());

            t = Cannon5.getCount();
            if (t == 0)
                weaponScreen.disableButton(3, 0);
            weaponScreen.setTextBoxTextID("qty_cannon5", t.ToString());

            t = Cannon6.getCount();
            if (t == 0)
                weaponScreen.disableButton(3, 1);
            weaponScreen.setTextBoxTextID("qty_cannon6", t.ToString());

            t = Cannon7.getCount();
            if (t == 0)
                weaponScreen.disableButton(4, 0);
            weaponScreen.setTextBoxTextID("qty_cannon7", t.ToString());

            t = Cannon8.getCount();
            if (t == 0)
                weaponScreen.disableButton(4, 1);
            weaponScreen.setTextBoxTextID("qty_cannon8", t.ToString());

            t = Cannon9.getCount();
            if (t == 0)
                weaponScreen.disableButton(5, 0);
            weaponScreen.setTextBoxTextID("qty_cannon9", t.ToString());

            t = Cannon10.getCount();
            if (t == 0)
                weaponScreen.disableButton(5, 1);
            weaponScreen.setTextBoxTextID("qty_cannon10", t.ToString());

            t = Cannon11.getCount();
            if (t == 0)
                weaponScreen.disableButton(6, 0);
            weaponScreen.setTextBoxTextID("qty_cannon11", t.ToString());

            t = Cannon12.getCount();
            if (t == 0)
                weaponScreen.disableButton(6, 1);
            weaponScreen.setTextBoxTextID("qty_cannon12", t.ToString());

            t = Cannon13.getCount();
            if (t == 0)
                weaponScreen.disableButton(7, 0);
            weaponScreen.setTextBoxTextID("qty_cannon13", t.ToString());

            t = Cannon14.getCount();
            if (t == 0)
                weaponScreen.disableButton(7, 1);

            weaponScreen.setTextBoxTextID("qty_cannon14", t.ToString());
            
            t = Cannon15.getCount();
            if (t == 0)
                weaponScreen.disableButton(8, 0);
            weaponScreen.setTextBoxTextID("qty_cannon15", t.ToString());

            t = Cannon16.getCount();
            if (t == 0)
                weaponScreen.disableButton(8, 1);
            weaponScreen.setTextBoxTextID("qty_cannon16", t.ToString());

            // The gold box shows PlayerShip.GoldCoins as it stands when the menu is built;
            // DrawUpdate does not refresh it.
            weaponScreen.setTextBoxTextID("gold", PlayerShip.GoldCoins.ToString());
            
        }
        /// <summary>
        /// Drops the menu reference. After this, Draw, DrawUpdate and checkIfScreenContainsMouse
        /// need another DrawInitialize.
        /// </summary>
        public static void DrawCleanUP()
        {
            weaponScreen = null;
            
        }


        /// <summary>
        /// update menu
        /// </summary>
        /// <param name="gameState"></param>
        /// <returns></returns>
        public static bool DrawUpdate(ref PhantasmLib.GameStates gameState)
        {
            // Returns false only when the menu reports CloseMenu, telling the caller to leave the
            // screen; every other path returns true.
            string temp = weaponScreen.Update(ref gameState);
            if (temp == "CloseMenu")
                return false;

            //go through all cases for cannon slots
            int cannon = PhantasmLib.Menu_Manager.getIntVar1();
            // Menu_Manager.getIntVar1 holds the picked cannon's 1 to 16 index, with -1 meaning
            // nothing was picked.
            if (cannon != -1)
            {
                // A pick already in any slot returns straight away, leaving the slots and
                // getIntVar1 as they are. An index outside 1 to 16 maps to NONE, so it matches any
                // empty slot the same way. Otherwise the pick goes into the first empty slot in
                // order 1 to 4. Example: slots hold Cannon1, NONE, Cannon3, NONE and the pick is
                // 7, so slot 2 gets Cannon7 and its icon and slot 4 stays empty. If all four slots
                // are full, nothing is placed.
                CANNON cannonchosen = getCannonFromInt(ref cannon);

                //check if cannon already exits in all slots
                if (cannonchosen == cannonSlot1)
                    return true;
                else if (cannonchosen == cannonSlot2)
                    return true;
                else if (cannonchosen == cannonSlot3)
                    return true;
                else if (cannonchosen == cannonSlot4)
                    return true;

                //check if there is an empty slot
                if (cannonSlot1 == CANNON.NONE)
                {
                    cannonSlot1 = cannonchosen;
                    slot1Texture = getIcon(cannonSlot1);
                }
                else if (cannonSlot2 == CANNON.NONE)
                {
                    cannonSlot2 = cannonchosen;
                    slot2Texture = getIcon(cannonSlot2);
                }
                else if (cannonSlot3 == CANNON.NONE)
                {
                    cannonSlot3 = cannonchosen;
                    slot3Texture = getIcon(cannonSlot3);
                }
                else if (cannonSlot4 == CANNON.NONE)
                {
                    cannonSlot4 = cannonchosen;
                    slot4Texture = getIcon(cannonSlot4);
                }
                // Resets the pick to -1 so the same choice is not handled again on the next
                // update.
                PhantasmLib.Menu_Manager.setIntVar1(-1);

            }
            // Returning true keeps the screen open, including when a full quick bar meant the pick
            // was not placed.
            return true;
        }

        /// <summary>
        /// Renders the weapon screen; it needs weaponScreen from DrawInitialize.
        /// </summary>
        public static void Draw()
        {
            weaponScreen.Draw(true);
        }

        /// <summary>
        /// Draws up to four quick-bar slots at fixed positions. Each selection box sits at y 656
        /// with x 7, 64, 120 or 176, and each icon and count sit 5 or 6 pixels right of and 6 below
        /// their box. As with any SpriteBatch.Draw, the batch must already be between Begin and
        /// End.
        /// </summary>
        public static void DrawHUD(ref SpriteBatch SB, ref SpriteFont SF)
        {
            Int32 count = 0;
            //draw selection box
            if (slot1Texture != null)
            {
                // The selection box is drawn before the icon so the icon sits on top. A slot with
                // a null texture is skipped entirely, so a selected empty slot shows no box.
                if (CurrentSlot == 1)
                    SB.Draw(selection, new Microsoft.Xna.Framework.Vector2(7, 656), Microsoft.Xna.Framework.Color.White);

                // A type with stock is drawn untinted; one with zero stock stays in its slot but
                // is tinted gray.
                count = getCount(cannonSlot1);
                if (count > 0)
                    SB.Draw(slot1Texture, new Microsoft.Xna.Framework.Vector2(13, 662), Microsoft.Xna.Framework.Color.White);
                else
                    SB.Draw(slot1Texture, new Microsoft.Xna.Framework.Vector2(13, 662), Microsoft.Xna.Framework.Color.Gray);

                // The count is drawn in black at the icon's own top-left corner, over the icon.
                SB.DrawString(SF, count.ToString(), new Microsoft.Xna.Framework.Vector2(13, 662), Microsoft.Xna.Framework.Color.Black);

            }

            // Slots 2 to 4 repeat the slot 1 steps, each shifted 56 or 57 pixels to the right.
            if (slot2Texture != null)
            {
                if(CurrentSlot == 2)
                    SB.Draw(selection, new Microsoft.Xna.Framework.Vector2(64, 656), Microsoft.Xna.Framework.Color.White);
                
                count = getCount(cannonSlot2);

                if (count > 0)
                    SB.Draw(slot2Texture, new Microsoft.Xna.Framework.Vector2(69, 662), Microsoft.Xna.Framework.Color.White);
                else
                    SB.Draw(slot2Texture, new Microsoft.Xna.Framework.Vector2(69, 662), Microsoft.Xna.Framework.Color.Gray);

                SB.DrawString(SF, count.ToString(), new Microsoft.Xna.Framework.Vector2(69, 662), Microsoft.Xna.Framework.Color.Black);
            }
            if (slot3Texture != null)
            {
                if(CurrentSlot == 3)
                    SB.Draw(selection, new Microsoft.Xna.Framework.Vector2(120, 656), Microsoft.Xna.Framework.Color.White);
                
                count = getCount(cannonSlot3);
                
                if (count > 0)
                    SB.Draw(slot3Texture, new Microsoft.Xna.Framework.Vector2(125, 662), Microsoft.Xna.Framework.Color.White);
                else
                    SB.Draw(slot3Texture, new Microsoft.Xna.Framework.Vector2(125, 662), Microsoft.Xna.Framework.Color.Gray);

                SB.DrawString(SF, count.ToString(), new Microsoft.Xna.Framework.Vector2(125, 662), Microsoft.Xna.Framework.Color.Black);

            }
            if (slot4Texture != null)
            {
                if(CurrentSlot == 4)
                    SB.Draw(selection, new Microsoft.Xna.Framework.Vector2(176, 656), Microsoft.Xna.Framework.Color.White);

                count = getCount(cannonSlot4);
                if (count > 0)
                    SB.Draw(slot4Texture, new Microsoft.Xna.Framework.Vector2(181, 662), Microsoft.Xna.Framework.Color.White);
                else
                    SB.Draw(slot4Texture, new Microsoft.Xna.Framework.Vector2(181, 662), Microsoft.Xna.Framework.Color.Gray);

                SB.DrawString(SF, count.ToString(), new Microsoft.Xna.Framework.Vector2(181, 662), Microsoft.Xna.Framework.Color.Black);
            }
        }

        #endregion


        /// <summary>
        /// Check if the armoury still takes mouse input
        /// </summary>
        /// <returns></returns>
        public static bool checkIfScreenContainsMouse()
        {
            // Delegates to the menu, so weaponScreen must already have been built by
            // DrawInitialize.
            return weaponScreen.isMouseONMenu();
        }


        /// <summary>
        /// Clears the numbered slot and its icon so DrawHUD skips it, leaving that type's stock
        /// untouched. If the cleared slot was selected, CurrentSlot drops to 0, so there is no
        /// selection until a new one is set through setCurrentSlot. Numbers outside 1 to 4 change
        /// nothing.
        /// </summary>
        public static void SetSlot2Empty(int SlotNumber)
        {
            switch (SlotNumber)
            {
                case 1:
                    cannonSlot1 = CANNON.NONE;
                    slot1Texture = null;
                    if (CurrentSlot == 1)
                        CurrentSlot = 0;
                    break;
                case 2:
                    cannonSlot2 = CANNON.NONE;
                    slot2Texture = null;
                    if (CurrentSlot == 2)
                        CurrentSlot = 0;
                    break;
                case 3:
                    cannonSlot3 = CANNON.NONE;
                    slot3Texture = null;
                    if (CurrentSlot == 3)
                        CurrentSlot = 0;
                    break;
                case 4:
                    cannonSlot4 = CANNON.NONE;
                    slot4Texture = null;
                    if (CurrentSlot == 4)
                        CurrentSlot = 0;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Reports whether slot 1 to 4 holds CANNON.NONE; any other number returns false, so an
        /// invalid slot never looks free.
        /// </summary>
        public static bool isCannonSlotEmpty(int SlotNumber)
        {
            switch (SlotNumber)
            {
                case 1:
                    if (cannonSlot1 == CANNON.NONE)
                        return true;
                    else
                        return false;
                case 2:
                    if (cannonSlot2 == CANNON.NONE)
                        return true;
                    else
                        return false;
                case 3:
                    if (cannonSlot3 == CANNON.NONE)
                        return true;
                    else
                        return false;
                case 4:
                    if (cannonSlot4 == CANNON.NONE)
                        return true;
                    else
                        return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// True as soon as any of the four slots is CANNON.NONE, checked in slot order. DrawUpdate
        /// fills empty slots in the same order when placing a pick.
        /// </summary>
        public static bool isAnySlotEmpty()
        {
            if (cannonSlot1 == CANNON.NONE)
                return true;
            if (cannonSlot2 == CANNON.NONE)
                return true;
            if (cannonSlot3 == CANNON.NONE)
                return true;
            if (cannonSlot4 == CANNON.NONE)
                return true;
            return false;
        }

        #region Utility Functions
        /// <summary>
        /// Converts passed integer to Cannon enum
        /// </summary>
        /// <param name="index">index <=> Cannon 1..16</param>
        /// <returns></returns>
        private static CANNON getCannonFromInt(ref int index)
        {
            // Inverse of getIntFromCannon for 1 to 16; 0 and every other value map to CANNON.NONE.
            // The ref parameter is only read, never changed.
            switch (index)
            {
                case 1:
                    return CANNON.Cannon1;
                case 2:
                    return CANNON.Cannon2;
                case 3:
                    return CANNON.Cannon3;
                case 4:
                    return CANNON.Cannon4;
                case 5:
                    return CANNON.Cannon5;
                case 6:
                    return CANNON.Cannon6;
                case 7:
                    return CANNON.Cannon7;
                case 8:
                    return CANNON.Cannon8;
                case 9:
                    return CANNON.Cannon9;
                case 10:
                    return CANNON.Cannon10;
                case 11:
                    return CANNON.Cannon11;
                case 12:
                    return CANNON.Cannon12;
                case 13:
                    return CANNON.Cannon13;
                case 14:
                    return CANNON.Cannon14;
                case 15:
                    return CANNON.Cannon15;
                case 16:
                    return CANNON.Cannon16;
                default:
                    return CANNON.NONE;
            }
        }

        /// <summary>
        /// converts CANNON enum to int
        /// </summary>
        /// <param name="index"></param>
        /// <returns>index of CANNON_enum <=> Cannon1..16</returns>
        private static UInt32 getIntFromCannon(CANNON index)
        {
            // Maps each type to its 1 to 16 index. CANNON.NONE and anything else give 0, which is
            // the value save writes for an empty slot and the value getCurrentCannon returns for
            // slots it cannot fire from.
            switch (index)
            {
                case CANNON.Cannon1:
                    return 1;
                case CANNON.Cannon2:
                    return 2;
                case CANNON.Cannon3:
                    return 3;
                case CANNON.Cannon4:
                    return 4;
                case CANNON.Cannon5:
                    return 5;
                case CANNON.Cannon6:
                    return 6;
                case CANNON.Cannon7:
                    return 7;
                case CANNON.Cannon8:
                    return 8;
                case CANNON.Cannon9:
                    return 9;
                case CANNON.Cannon10:
                    return 10;
                case CANNON.Cannon11:
                    return 11;
                case CANNON.Cannon12:
                    return 12;
                case CANNON.Cannon13:
                    return 13;
                case CANNON.Cannon14:
                    return 14;
                case CANNON.Cannon15:
                    return 15;
                case CANNON.Cannon16:
                    return 16;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gets the HUD Icon for the following item
        /// </summary>
        /// <param name="item">item you want to get the icon of</param>
        /// <returns></returns>
        private static Texture2D getIcon(CANNON item)
        {
            // Loads the type's icon through Asset_Handler from the numbered canonball files under
            // Menu\Textures. CANNON.NONE returns null, the marker DrawHUD uses to skip a slot.
            switch (item)
            {
                case CANNON.Cannon1:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball1.xnb");
                case CANNON.Cannon2:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball2.xnb");
                case CANNON.Cannon3:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball3.xnb");
                case CANNON.Cannon4:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball4.xnb");
                case CANNON.Cannon5:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball5.xnb");
                case CANNON.Cannon6:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball6.xnb");
                case CANNON.Cannon7:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball7.xnb");
                case CANNON.Cannon8:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball8.xnb");
                case CANNON.Cannon9:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball9.xnb");
                case CANNON.Cannon10:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball10.xnb");
                case CANNON.Cannon11:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball11.xnb");
                case CANNON.Cannon12:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball12.xnb");
                case CANNON.Cannon13:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball13.xnb");
                case CANNON.Cannon14:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball14.xnb");
                case CANNON.Cannon15:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball15.xnb");
                case CANNON.Cannon16:
                    return PhantasmLib.Asset_Handler.getTextureFromFilePath(".\\Menu\\Textures\\canonball16.xnb");
                default:
                    return null;
            }
        }
        #endregion
    }
}
