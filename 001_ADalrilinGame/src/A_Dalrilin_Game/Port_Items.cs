/*
 * Holds the goods one port trades and their prices in two arrays, where the same index gives an
 * item and its price. The constructor draws a random starting price for each item from a fixed
 * range for that item. Update redraws every price from the same ranges once enough time has built
 * up. hasItem and getCurrentPrice look items up by a linear scan. The repricing timer and the
 * random source are static, so all instances share them.
 */
using System;

namespace A_Dalrilin_Game
{
    class Port_Items
    {
        /// <summary>
        /// Amount of accumulated Update time that triggers repricing; the check uses &gt;=, so
        /// reaching exactly 60 counts.
        /// </summary>
        const float PriceChangeTime = 60f;
        /// <summary>
        /// Static, so one timer serves every instance: each constructor sets it back to 0, and
        /// Update on any instance adds to it.
        /// </summary>
        static float PriceChangeTimeCurrent = 0f;
        /// <summary>
        /// One generator shared by all instances through GetRandomInt, so every price comes from a
        /// single random sequence.
        /// </summary>
        static System.Random rand1 = new System.Random();
        /// <summary>
        /// Item at each index; itemCurrentPrice holds its price at the same index, and both arrays
        /// take the constructor argument's length.
        /// </summary>
        TRADE_ITEM[] items;
        UInt16[] itemCurrentPrice;

        public Port_Items(TRADE_ITEM[] itemNames)
        {
            PriceChangeTimeCurrent = 0f;
            int numItems = itemNames.Length;            
            items = new TRADE_ITEM[numItems];
            itemCurrentPrice = new UInt16[numItems];
            // Duplicates in itemNames each get their own slot and their own price, but hasItem and
            // getCurrentPrice only ever reach the first one.
            for (int i = 0; i < numItems; i++)
            {
                switch (itemNames[i])
                {
                    case TRADE_ITEM.beads:
                        items[i] = TRADE_ITEM.beads;
                        // Next excludes its upper bound, so beads get 100 to 299; every range fits
                        // in UInt16 (the largest value is 17999, under 65535), so the cast never
                        // wraps.
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(100, 300);
                        break;
                    case TRADE_ITEM.silk:
                        items[i] = TRADE_ITEM.silk;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(450, 600);
                        break;
                    case TRADE_ITEM.cacao:
                        items[i] = TRADE_ITEM.cacao;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(800, 1200);
                        break;
                    case TRADE_ITEM.timber:
                        items[i] = TRADE_ITEM.timber;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(1500, 1800);
                        break;
                    case TRADE_ITEM.papyrus:
                        items[i] = TRADE_ITEM.papyrus;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(2200, 2500);
                        break;
                    case TRADE_ITEM.musk:
                        items[i] = TRADE_ITEM.musk;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(2600, 2900);
                        break;
                    case TRADE_ITEM.turqoise:
                        items[i] = TRADE_ITEM.turqoise;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(4000, 5500);
                        break;
                    case TRADE_ITEM.myrrh:
                        items[i] = TRADE_ITEM.myrrh;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(6700, 8000);
                        break;
                    case TRADE_ITEM.porcelain:
                        items[i] = TRADE_ITEM.porcelain;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(10000, 13000);
                        break;
                    case TRADE_ITEM.ivory:
                        items[i] = TRADE_ITEM.ivory;
                        itemCurrentPrice[i] = (UInt16)GetRandomInt(15000, 18000);
                        break;
                }
            }//for
        }
        /// <summary>
        /// Call with the time since the last call; prices change only on the call that brings the
        /// shared total to 60 or more.
        /// </summary>
        public void Update(float elapsedTime)
        {
            PriceChangeTimeCurrent += elapsedTime;
            // With 16.7 per call the total runs 16.7, 33.4, 50.1, 66.8; the fourth call reprices,
            // and the timer restarts at 0, dropping the 6.8 overshoot.
            if (PriceChangeTimeCurrent >= PriceChangeTime)
            {
                //Change price of all items
                for (int i = 0; i < items.Length; i++)
                {
                    // Uses the same ranges as the constructor, so changing an item's range means
                    // editing both switches.
                    switch (items[i])
                    {
                        case TRADE_ITEM.beads:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(100, 300);
                            break;
                        case TRADE_ITEM.silk:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(450, 600);                            
                            break;
                        case TRADE_ITEM.cacao:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(800, 1200);
                            break;
                        case TRADE_ITEM.timber:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(1500, 1800);
                            break;
                        case TRADE_ITEM.papyrus:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(2200, 2500);
                            break;
                        case TRADE_ITEM.musk:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(2600, 2900);
                            break;
                        case TRADE_ITEM.turqoise:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(4000, 5500);
                            break;
                        case TRADE_ITEM.myrrh:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(6700, 8000);
                            break;
                        case TRADE_ITEM.porcelain:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(10000, 13000);
                            break;
                        case TRADE_ITEM.ivory:
                            itemCurrentPrice[i] = (UInt16)GetRandomInt(15000, 18000);
                            break;
                    }
                }//for
                PriceChangeTimeCurrent = 0f;                
            }
        }//update
        /// <summary>
        /// Random.Next returns min up to max - 1, returns min when the two are equal, and throws
        /// ArgumentOutOfRangeException when min exceeds max.
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
            return rand1.Next(min, max);
        }
        /// <summary>
        /// Stops on the first match; false when the port does not stock the item.
        /// </summary>
        public bool hasItem(TRADE_ITEM itemName)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == itemName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the price of the first slot holding the item, or 0 when the port does not stock
        /// it; drawn prices are at least 100, so 0 always means not stocked.
        /// </summary>
        public UInt16 getCurrentPrice(TRADE_ITEM item)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == item)
                {
                    return itemCurrentPrice[i];
                }
            }
            return 0;            
        }//get price
    }//class
}//namespace
