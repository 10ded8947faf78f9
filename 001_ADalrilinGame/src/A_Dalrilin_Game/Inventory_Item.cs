using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    /// <summary>
    /// Stock of one trade good: how many units are held and their average purchase price.
    /// </summary>
    class Inventory_Item
    {                
        int AveragePrice;
        int count;

        public Inventory_Item()
        {
            AveragePrice = 0;
            count = 0;
        }

        public Inventory_Item(int price, int number)
        {
            AveragePrice = price;
            count = number;
        }

        //returns the total cost of the purchased items
        public int BuyItems(int number, int price, int NUMBER_OF_SLOTS)
        {
            //make sure you don't go over the remaining available space
            if (count < NUMBER_OF_SLOTS)
            {                
                // Clamps the order to free space, so asking for 8 with 3 slots left buys 3.
                int space_remaining = NUMBER_OF_SLOTS - count;
                number = Math.Min(space_remaining, number);

                count += (number);

                //recalculate average price of item on hand
                 if (count != number)
                  {
                    // Weighted average of old and new stock, truncated by integer division: 4 held
                    // at 10 plus 2 bought at 16 gives (40 + 32) / 6 = 12.
                    AveragePrice = AveragePrice * (count - number) + price * number;
                    AveragePrice = AveragePrice / count;
                  }                
                else
                {
                    AveragePrice = price;
                }

                // Cost of the clamped amount, not of the amount asked for.
                return number * price;
            }            
            return 0;
        }

        //Calculates how much can be purchased. this is used in the GUI to display the max units wthin the slider
        public int calculateMaxPossibleBuy(int price, int  NUMBER_OF_SLOTS)
        {
            int SpaceRemaining = NUMBER_OF_SLOTS - count;
            // Rounded down: 95 gold at 20 each affords 4.
            int UnitsAffordable = PlayerShip.GoldCoins / price;
            //calculate the remaining amount
            return Math.Min(SpaceRemaining, UnitsAffordable);
        }

        public int SellItems(int number, int perUnitPrice)
        {
            //make sure you sill a value between 0 and the present
            number = Math.Min(number, count);
               
            //remove items
            count -= number;

            // Selling leaves the average price unchanged.
            return (number * perUnitPrice);
        }

        public int getCount()
        {
            return count;
        }

        public int getAveragePrice()
        {
            return AveragePrice;
        }
    }
}
