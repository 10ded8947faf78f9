/*
 * Keeps the player's holdings of sixteen trade goods as one Inventory_Item per good in static
 * fields, plus a shared slot capacity that every buy and max-buy call passes along to the item.
 * Callers name a good by TRADE_ITEM, or by a 1-to-16 index converted through getItemFromint, and
 * each trade or query method switches on it to forward the request to the matching field. One of
 * the two Initialize overloads must run first, because the trade, query, save and screen methods
 * all dereference the item fields. save and the reader overload of Initialize share one text
 * layout with one value per line. A separate screen lifecycle builds, updates, draws and drops an
 * inventory menu filled from the current counts and average prices.
 */
using System.IO;
using PhantasmLib;


namespace A_Dalrilin_Game
{
    /// <summary>
    /// Because the class is static there is one inventory for the whole process, and starting or
    /// loading a game replaces every item object rather than resetting the existing ones.
    /// </summary>
    static class Inventory
    {
        /// <summary>
        /// Each good has its own Inventory_Item, and these stay null until an Initialize overload
        /// runs. The declaration order here, from beads through pearl, is the order used by load,
        /// save, getItemFromint and the menu's item1 to item16 boxes.
        /// </summary>
        static Inventory_Item beads;
        static Inventory_Item silk;
        static Inventory_Item cacao_beans;
        static Inventory_Item timber;
        static Inventory_Item papyrus;
        static Inventory_Item musk;
        static Inventory_Item turqoise;
        static Inventory_Item myrrh;
        static Inventory_Item porcelain;
        static Inventory_Item ivory;
        static Inventory_Item ruby;
        static Inventory_Item emerald;
        static Inventory_Item saffire;
        static Inventory_Item lapis_lazuli;
        static Inventory_Item tigers_eye;
        static Inventory_Item pearl;
        /// <summary>
        /// This is null until DrawInitialize builds it and becomes null again after DrawCleanUP.
        /// DrawUpdate, Draw and checkIfScreenContainsMouse all call through it without a null
        /// check.
        /// </summary>
        static Menu_Manager inventoryScreen;

       
        static int NUMBER_OF_SLOTS; // The total number of items that can be held

        public static void Initialize() // This is to start a new game.
        {
            // A new game starts at 200 slots. The upgrade setters below raise the capacity to 500
            // and then to 999.
            NUMBER_OF_SLOTS = 200;
            // These items are default-constructed, so whatever their parameterless constructor
            // sets up is what save later writes through getCount and getAveragePrice.
            beads = new Inventory_Item();
            silk = new Inventory_Item();
            cacao_beans = new Inventory_Item();
            timber = new Inventory_Item();
            papyrus = new Inventory_Item();
            musk = new Inventory_Item();
            turqoise = new Inventory_Item();
            myrrh = new Inventory_Item();
            porcelain = new Inventory_Item();
            ivory = new Inventory_Item();
            ruby = new Inventory_Item();
            emerald = new Inventory_Item();
            saffire = new Inventory_Item();
            lapis_lazuli = new Inventory_Item();
            tigers_eye = new Inventory_Item();
            pearl = new Inventory_Item();
        }

        /// <summary>
        /// This sets 500 unconditionally, so calling it after setMAXSlots drops the capacity from
        /// 999 back to 500.
        /// </summary>
        public static void setNUMBER_OF_SLOTS()
        {
            NUMBER_OF_SLOTS = 500;
        }

        /// <summary>
        /// The &gt;= test means the maximum capacity also counts as upgraded. For example, 200
        /// gives false, while 500 and 999 both give true.
        /// </summary>
        public static bool SlotsUpgraded()
        {
            if (NUMBER_OF_SLOTS >= 500) return true;
            return false;
        }

        /// <summary>
        /// 999 is the highest capacity any method in this class assigns.
        /// </summary>
        public static void setMAXSlots()
        {
            NUMBER_OF_SLOTS = 999;
        }

        /// <summary>
        /// This is an exact match, unlike SlotsUpgraded. A capacity of 1000 read from a save would
        /// make this return false while SlotsUpgraded returns true.
        /// </summary>
        public static bool MaxSlots()
        {
            if (NUMBER_OF_SLOTS == 999) return true;
            return false;
        }

        public static void Initialize(ref StreamReader reader) // this function is called when loading a game.
        {
            // The first saved line is the capacity, and it is stored without any range check, so a
            // loaded game keeps its 500 or 999 upgrade.
            NUMBER_OF_SLOTS = TextParser.getIntFromString(reader.ReadLine());
            int amount;
            int price;
            // Each good takes two lines, count first and then average price, mirroring save. The
            // constructor's first argument is the price, so the pair is passed in the reverse of
            // read order. For example, lines holding 30 and then 12 produce new Inventory_Item(12,
            // 30), meaning 30 units at 12.
            amount =TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            beads = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            silk = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            cacao_beans = new Inventory_Item(price, amount);

            amount =TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            timber = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            papyrus = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            musk = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            turqoise = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            myrrh = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            porcelain = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            ivory = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            ruby = new Inventory_Item(price, amount);

            amount =TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            emerald = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            saffire = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price =TextParser.getIntFromString(reader.ReadLine());
            lapis_lazuli = new Inventory_Item(price, amount);

            amount =TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            tigers_eye = new Inventory_Item(price, amount);

            amount = TextParser.getIntFromString(reader.ReadLine());
            price = TextParser.getIntFromString(reader.ReadLine());
            // A load consumes exactly 33 lines, one capacity line followed by sixteen count/price
            // pairs. Reordering or adding a good here without the same change in save shifts every
            // later value into the wrong item.
            pearl = new Inventory_Item(price, amount);


        }

        /// <summary>
        /// This function uses the number of items and the item to attempt to buy the good (add it to inventory).
        /// </summary>
        /// <param name="number">There are 16 trade goods</param>
        /// <returns>
        /// The cost of the purchase.
        /// </returns>
        public static int BuyItem(TRADE_ITEM item, int number, int price)
        {
            // The cost stays 0 when no case matches, for example TRADE_ITEM.NONE, so the caller is
            // charged nothing.
            int cost = 0;

            switch (item)
            {
                case TRADE_ITEM.beads:
                    // Each branch hands over the caller's quantity and unit price along with the
                    // shared capacity. How many units are actually added and what they cost is
                    // decided inside Inventory_Item.BuyItems, and that figure is returned
                    // unchanged.
                    cost = beads.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.silk:
                    cost = silk.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.cacao:
                    cost = cacao_beans.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.timber:
                    cost = timber.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.papyrus:
                    cost = papyrus.BuyItems(number, price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.musk:
                    cost = musk.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.turqoise:
                    cost = turqoise.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                // The case order here differs from the field order, with pearl placed after
                // turqoise, but switch matching does not depend on case order.
                case TRADE_ITEM.pearl:
                    cost = pearl.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.myrrh:
                    cost = myrrh.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.porcelain:
                    cost = porcelain.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.ivory:
                    cost = ivory.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.ruby:
                    cost = ruby.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.emerald:
                    cost = emerald.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.sapphire:
                    cost = saffire.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;
                case TRADE_ITEM.lapis:
                    cost = lapis_lazuli.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;
                case TRADE_ITEM.tigers_eye:
                    cost = tigers_eye.BuyItems(number,price, NUMBER_OF_SLOTS);
                    break;
            }


            // The caller gets the cost back and is responsible for deducting it from the player's
            // money, since no money is touched in this class.
            return cost;

        }
        /// <summary>
        /// Returns the amount of money obtained.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public static int SellItems(TRADE_ITEM item, int number, int price)
        {
            // This stays 0 for TRADE_ITEM.NONE or any value with no case, so an unknown good sells
            // for nothing.
            int gained = 0;
            switch (item)
            {
                case TRADE_ITEM.beads:
                    // The caller's quantity and unit price go straight to the item. The amount
                    // earned, and how the item's count changes, come from
                    // Inventory_Item.SellItems.
                    gained = beads.SellItems(number, price);
                    break;

                case TRADE_ITEM.silk:
                    gained = silk.SellItems(number,price);
                    break;

                case TRADE_ITEM.cacao:
                    gained = cacao_beans.SellItems(number, price);
                    break;

                case TRADE_ITEM.timber:
                    gained = timber.SellItems(number,price);
                    break;

                case TRADE_ITEM.papyrus:
                    gained = papyrus.SellItems(number,price);
                    break;
                case TRADE_ITEM.musk:
                    gained = musk.SellItems(number,price);
                    break;

                case TRADE_ITEM.turqoise:
                    gained = turqoise.SellItems(number,price);
                    break;

                case TRADE_ITEM.pearl:
                    gained = pearl.SellItems(number,price);
                    break;

                case TRADE_ITEM.myrrh:
                    gained = myrrh.SellItems(number,price);
                    break;

                case TRADE_ITEM.porcelain:
                    gained = porcelain.SellItems(number,price);
                    break;

                case TRADE_ITEM.ivory:
                    gained = ivory.SellItems(number,price);
                    break;

                case TRADE_ITEM.ruby:
                    gained = ruby.SellItems(number,price);
                    break;

                case TRADE_ITEM.emerald:
                    gained = emerald.SellItems(number,price);
                    break;

                case TRADE_ITEM.sapphire:
                    gained = saffire.SellItems(number,price);
                    break;
                case TRADE_ITEM.lapis:
                    gained = lapis_lazuli.SellItems(number,price);
                    break;
                case TRADE_ITEM.tigers_eye:
                    gained = tigers_eye.SellItems(number,price);
                    break;


            }

            // The threshold applies to a single call and is strict. A sale earning 1,600,001
            // unlocks trophy 2, while one earning exactly 1,600,000 does not, and several smaller
            // sales that add up past it never trigger it. unlockTrophy is called again on every
            // qualifying sale.
            if (gained > 1600000) TrophiesScreen.unlockTrophy(2);
            return gained;
        }


        /// <summary>
        /// This function is to easily calculate the maximum amount of a particular treader has enough money to buy.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        public static int getMaxBuyNumber(TRADE_ITEM item, int price)
        {
            // This stays 0 when no case matches, which callers read as "none can be bought".
            int max = 0;
            switch (item)
            {
                case TRADE_ITEM.beads:
                    // Only the unit price and the shared capacity are passed from here. No money
                    // amount comes from this class, so any affordability figure is worked out
                    // inside calculateMaxPossibleBuy.
                    max = beads.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.silk:
                    max = silk.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.cacao:
                    max = cacao_beans.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.timber:
                    max = timber.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.papyrus:
                    max = papyrus.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.musk:
                    max = musk.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.turqoise:
                    max = turqoise.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.pearl:
                    max = pearl.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.myrrh:
                    max = myrrh.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.porcelain:
                    max = porcelain.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.ivory:
                    max = ivory.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.ruby:
                    max = ruby.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.emerald:
                    max = emerald.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.sapphire:
                    max = saffire.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.lapis:
                    max = lapis_lazuli.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;

                case TRADE_ITEM.tigers_eye:
                    max = tigers_eye.calculateMaxPossibleBuy(price, NUMBER_OF_SLOTS);
                    break;
            }
            return max;

        }
        /// <summary>
        /// Indexes are 1-based: 1 gives beads and 16 gives pearl. The sequence matches the field
        /// order and the item1 to item16 text boxes in DrawInitialize.
        /// </summary>
        public static TRADE_ITEM getItemFromint(int index)
        {
            switch (index)
            {
                case 1: return TRADE_ITEM.beads;
                case 2: return TRADE_ITEM.silk;
                case 3: return TRADE_ITEM.cacao;
                case 4: return TRADE_ITEM.timber;
                case 5: return TRADE_ITEM.papyrus;
                case 6: return TRADE_ITEM.musk;
                case 7: return TRADE_ITEM.turqoise;
                case 8: return TRADE_ITEM.myrrh;
                case 9: return TRADE_ITEM.porcelain;
                case 10: return TRADE_ITEM.ivory;
                case 11: return TRADE_ITEM.ruby;
                case 12: return TRADE_ITEM.emerald;
                case 13: return TRADE_ITEM.sapphire;
                case 14: return TRADE_ITEM.lapis;
                case 15: return TRADE_ITEM.tigers_eye;
                case 16: return TRADE_ITEM.pearl;

                // Inputs of 0, negative numbers and 17 or more map to NONE. Passing NONE on gives
                // 0 from BuyItem, SellItems, getMaxBuyNumber, getCount and getAverageBoughtPrice,
                // and false from has.
                default: return TRADE_ITEM.NONE;
            }

        }

        /// <summary>
        /// Used to save the inventory to a text file.
        /// </summary>
        /// <param name="writer"></param>
        public static void save(ref StreamWriter writer)
        {
            // The capacity is written first because the loading overload of Initialize reads it
            // before any item.
            writer.WriteLine(NUMBER_OF_SLOTS);

            // Each good writes its count and then its average price, which is the order the loader
            // reads them back in.
            int count = beads.getCount();
            int averagePrice = beads.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =silk.getCount();
            averagePrice = silk.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =cacao_beans.getCount();
            averagePrice = cacao_beans.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =timber.getCount();
            averagePrice = timber.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =papyrus.getCount();
            averagePrice = papyrus.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =musk.getCount();
            averagePrice = musk.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =turqoise.getCount();
            averagePrice = turqoise.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =myrrh.getCount();
            averagePrice = myrrh.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =porcelain.getCount();
            averagePrice = porcelain.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =ivory.getCount();
            averagePrice = ivory.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =ruby.getCount();
            averagePrice = ruby.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =emerald.getCount();
            averagePrice = emerald.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =saffire.getCount();
            averagePrice = saffire.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =lapis_lazuli.getCount();
            averagePrice = lapis_lazuli.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count =tigers_eye.getCount();
            averagePrice =tigers_eye.getAveragePrice();

            writer.WriteLine(count);
            writer.WriteLine(averagePrice);

            count = pearl.getCount();
            averagePrice = pearl.getAveragePrice();

            writer.WriteLine(count);
            // This completes the 33-line layout. The writer is neither flushed nor closed here, so
            // the caller owns its lifetime and any values that follow the inventory.
            writer.WriteLine(averagePrice);

        }
        /// <summary>
        /// This returns true only when the count is above zero, so a count of 0 or less is treated
        /// as not held. NONE and any value without a case return false.
        /// </summary>
        public static bool has(TRADE_ITEM item)
        {
            switch (item)
            {
                case TRADE_ITEM.beads:
                    if (beads.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.cacao:
                    if (cacao_beans.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.emerald:
                    if (emerald.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.ivory:
                    if (ivory.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.lapis:
                    if (lapis_lazuli.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.musk:
                    if (musk.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.myrrh:
                    if (myrrh.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.papyrus:
                    if (papyrus.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.pearl:
                    if (pearl.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.porcelain:
                    if (porcelain.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.ruby:
                    if (ruby.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.sapphire:
                    if (saffire.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.silk:
                    if (silk.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.tigers_eye:
                    if (tigers_eye.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.timber:
                    if (timber.getCount() > 0) return true;
                    break;

                case TRADE_ITEM.turqoise:
                    if (turqoise.getCount() > 0) return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Unmatched values, including TRADE_ITEM.NONE, return 0, the same as an empty slot.
        /// </summary>
        public static int getCount(TRADE_ITEM item)
        {
            switch (item)
            {
                case TRADE_ITEM.beads:
                    return beads.getCount();

                case TRADE_ITEM.cacao:
                    return cacao_beans.getCount();

                case TRADE_ITEM.emerald:
                    return emerald.getCount();

                case TRADE_ITEM.ivory:
                    return ivory.getCount();

                case TRADE_ITEM.lapis:
                    return lapis_lazuli.getCount();

                case TRADE_ITEM.musk:
                    return musk.getCount();

                case TRADE_ITEM.myrrh:
                    return myrrh.getCount();

                case TRADE_ITEM.papyrus:
                    return papyrus.getCount();

                case TRADE_ITEM.pearl:
                    return pearl.getCount();

                case TRADE_ITEM.porcelain:
                    return porcelain.getCount();

                case TRADE_ITEM.ruby:
                    return ruby.getCount();

                case TRADE_ITEM.sapphire:
                    return saffire.getCount();

                case TRADE_ITEM.silk:
                    return silk.getCount();

                case TRADE_ITEM.tigers_eye:
                    return tigers_eye.getCount();

                case TRADE_ITEM.timber:
                    return timber.getCount();

                case TRADE_ITEM.turqoise:
                    return turqoise.getCount();

            }

            return 0;
        }

        /// <summary>
        /// This forwards to each item's getAveragePrice. The fallback 0 for NONE cannot be told
        /// apart from a good whose stored average is 0.
        /// </summary>
        public static int getAverageBoughtPrice(TRADE_ITEM item)
        {
            switch (item)
            {
                case TRADE_ITEM.beads:
                    return beads.getAveragePrice();

                case TRADE_ITEM.cacao:
                    return cacao_beans.getAveragePrice();

                case TRADE_ITEM.emerald:
                    return emerald.getAveragePrice();

                case TRADE_ITEM.ivory:
                    return ivory.getAveragePrice();

                case TRADE_ITEM.lapis:
                    return lapis_lazuli.getAveragePrice();

                case TRADE_ITEM.musk:
                    return musk.getAveragePrice();

                case TRADE_ITEM.myrrh:
                    return myrrh.getAveragePrice();

                case TRADE_ITEM.papyrus:
                    return papyrus.getAveragePrice();

                case TRADE_ITEM.pearl:
                    return pearl.getAveragePrice();

                case TRADE_ITEM.porcelain:
                    return porcelain.getAveragePrice();

                case TRADE_ITEM.ruby:
                    return ruby.getAveragePrice();

                case TRADE_ITEM.sapphire:
                    return saffire.getAveragePrice();

                case TRADE_ITEM.silk:
                    return silk.getAveragePrice();

                case TRADE_ITEM.tigers_eye:
                    return tigers_eye.getAveragePrice();

                case TRADE_ITEM.timber:
                    return timber.getAveragePrice();

                case TRADE_ITEM.turqoise:
                    return  turqoise.getAveragePrice();

            }

            return 0;

        }

        public static void DrawInitialize()
        {
            // Each call builds a fresh menu from the "INVENTORY" definition and replaces any
            // earlier one. The text boxes are filled only here, so the screen is a snapshot and
            // shows outdated numbers after a buy or sell until this runs again. The item fields
            // must already be initialized.
            inventoryScreen = new Menu_Manager("INVENTORY");

            // Box ids follow the pattern itemN_qty and itemN_price, with N from 1 to 16 in the
            // same order as getItemFromint. For example, item16 shows pearl.
            inventoryScreen.setTextBoxTextID("item1_qty", beads.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item1_price", beads.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item2_qty", silk.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item2_price", silk.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item3_qty", cacao_beans.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item3_price", cacao_beans.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item4_qty", timber.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item4_price", timber.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item5_qty", papyrus.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item5_price", papyrus.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item6_qty", musk.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item6_price", musk.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item7_qty", turqoise.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item7_price", turqoise.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item8_qty", myrrh.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item8_price", myrrh.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item9_qty", porcelain.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item9_price", porcelain.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item10_qty", ivory.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item10_price", ivory.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item11_qty", ruby.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item11_price", ruby.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item12_qty", emerald.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item12_price", emerald.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item13_qty", saffire.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item13_price", saffire.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item14_qty", lapis_lazuli.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item14_price", lapis_lazuli.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item15_qty", tigers_eye.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item15_price", tigers_eye.getAveragePrice().ToString());

            inventoryScreen.setTextBoxTextID("item16_qty", pearl.getCount().ToString());
            inventoryScreen.setTextBoxTextID("item16_price", pearl.getAveragePrice().ToString());
        }

        public static void DrawCleanUP()
        {
            // Dropping the reference means DrawUpdate, Draw and checkIfScreenContainsMouse throw
            // NullReferenceException until DrawInitialize builds a new screen.
            inventoryScreen = null;
        }

        public static bool DrawUpdate(ref GameStates gameState)
        {
            // gameState is passed by reference so the menu can change it. Only the exact string
            // "CloseMenu" returns false, telling the caller to leave the inventory; any other
            // result, including null, keeps it open.
            if (inventoryScreen.Update(ref gameState) == "CloseMenu") return false;
            return true;
        }

        public static void Draw()
        {
            // This only renders the menu and does not refresh the text boxes, so the values are
            // the ones captured by the last DrawInitialize.
            inventoryScreen.Draw(true);
        }

        public static bool checkIfScreenContainsMouse()
        {
            // This forwards the hit test to the menu, so it is only valid between DrawInitialize
            // and DrawCleanUP.
            return inventoryScreen.isMouseONMenu();
        }
    }
}
