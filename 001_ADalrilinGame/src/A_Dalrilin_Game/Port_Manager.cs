/*
 * Keeps dock and trade state for the current level in static fields. Initialize reads up to three
 * docks from a text file, where each dock has a look-at tile, a dock tile and a name, and it
 * builds four zones of trade items before recording the level ID. Update must come after
 * Initialize: each call finds the dock within 10 grid units of the player ship and updates every
 * zone. The dock getters then read the closeDockIndex it sets. Price and stock lookups pick a zone
 * from CurrentPortID.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.IO;
using PhantasmLib;

namespace A_Dalrilin_Game
{
    static class Ports
    {
        /// <summary>
        /// Tile indices for dock 1; elsewhere a value of 0 marks dock 3 as absent.
        /// </summary>
        static ushort DockLookAtPoints1 = 0;
        static ushort DockPoints1 = 0;
        static string Name1 = "";

        static ushort DockLookAtPoints2 = 0;
        static ushort DockPoints2 = 0;
        static string Name2 = "";

        static ushort DockLookAtPoints3 = 0;
        static ushort DockPoints3 = 0;
        static string Name3 = "";

        // Items available for sale in each port
        static Port_Items Zone1, Zone2, Zone3, Zone4;

        // Current port 
        static short CurrentPortID = -1;

        /// <summary>
        /// 1 to 3 for the dock the ship is near, or -1 for none; Update sets it on each call.
        /// </summary>
        public static short closeDockIndex = -1;

        /// <summary>
        /// File format: a dock count, then for each dock its look-at tile, dock tile and name on
        /// separate lines. Numbers are parsed with the invariant culture and malformed lines throw.
        /// </summary>
        public static void Initialize(string fileName, short levelID)
        {
            // Backslashes in the path are turned into forward slashes before the file is opened.
            StreamReader reader = File.OpenText(fileName.Replace('\\', '/'));
            int numOfDocks = int.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            DockLookAtPoints1 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            DockPoints1 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            Name1 = reader.ReadLine();

            DockLookAtPoints2 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            DockPoints2 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
            Name2 = reader.ReadLine();

            // Only a count of exactly 3 reads a third dock; any other count loads two and clears
            // dock 3.
            if (numOfDocks == 3)
            {
                DockLookAtPoints3 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                DockPoints3 = ushort.Parse(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture);
                Name3 = reader.ReadLine();
            }
            else 
            {
                DockLookAtPoints3 = 0;
                DockPoints3 = 0;
                Name3 = "";
            }
            reader.Close();
            // Setup the Seller objects with items
            TRADE_ITEM[] p_Items1 = new TRADE_ITEM[] { TRADE_ITEM.beads, TRADE_ITEM.silk, TRADE_ITEM.cacao, TRADE_ITEM.timber};
            Zone1 = new Port_Items(p_Items1);

            TRADE_ITEM[] p_Items2 = new TRADE_ITEM[] { TRADE_ITEM.beads, TRADE_ITEM.silk, TRADE_ITEM.cacao, TRADE_ITEM.timber, TRADE_ITEM.papyrus, TRADE_ITEM.musk };
            Zone2 = new Port_Items(p_Items2);

            TRADE_ITEM[] p_Items3 = new TRADE_ITEM[] { TRADE_ITEM.beads, TRADE_ITEM.silk, TRADE_ITEM.cacao, TRADE_ITEM.timber, TRADE_ITEM.turqoise, TRADE_ITEM.myrrh };
            Zone3 = new Port_Items(p_Items3);

            TRADE_ITEM[] p_Items4 = new TRADE_ITEM[] { TRADE_ITEM.beads, TRADE_ITEM.silk, TRADE_ITEM.cacao, TRADE_ITEM.timber, TRADE_ITEM.porcelain, TRADE_ITEM.ivory };
            Zone4 = new Port_Items(p_Items4);

            // Set Port ID
            CurrentPortID = levelID;
        }

        public static void Update(float elapsedTime)
        {
            // Docks are tested in order 1, 2, 3, so when two are within range the lower number
            // wins.
            if (Grid.Distance(PlayerShip.getTile(), DockPoints1) < 10f)
            {
                closeDockIndex = 1;
            }
            else if (Grid.Distance(PlayerShip.getTile(), DockPoints2) < 10f)
            {
                closeDockIndex = 2;
            }
            else if (DockLookAtPoints3 != 0 && Grid.Distance(PlayerShip.getTile(), DockPoints3) < 10f)
            {
                closeDockIndex = 3;
            }
            else
            {
                closeDockIndex = -1;
            }
            // All four zones update every call, not only the zone for the current port.
            Zone1.Update(elapsedTime);
            Zone2.Update(elapsedTime);
            Zone3.Update(elapsedTime);
            Zone4.Update(elapsedTime);
        }
        /// <summary>
        /// The ushort tiles widen to int so that -1 can mean that no dock is near.
        /// </summary>
        public static int getCloseLookPoint() 
        {
            if (closeDockIndex == 1)
            {
                return DockLookAtPoints1;
            }
            else if (closeDockIndex == 2)
            {
                return DockLookAtPoints2;
            }
            else if (closeDockIndex == 3)
            {
                return DockLookAtPoints3;
            }
            else
                return -1;
        }

        public static int getCloseDockPoint()
        {
            if (closeDockIndex == 1)
            {
                return DockPoints1;
            }
            else if (closeDockIndex == 2)
            {
                return DockPoints2;
            }
            else if (closeDockIndex == 3)
            {
                return DockPoints3;
            }
            else
                return -1;
        }
        /// <summary>
        /// Returns Vector3.Zero when no dock is near; otherwise it returns the dock tile's position
        /// raised 100 units on Y.
        /// </summary>
        public static Vector3 getCloseDockPosition()
        {
            Vector3 dockPosition = Vector3.Zero;
            if (closeDockIndex == 1)
            {
                dockPosition = Grid.getTilePosition(DockPoints1);
                dockPosition.Y += 100;
            }
            else if (closeDockIndex == 2)
            {
                dockPosition = Grid.getTilePosition(DockPoints2);
                dockPosition.Y += 100;
            }
            else if (closeDockIndex == 3)
            {
                dockPosition = Grid.getTilePosition(DockPoints3);
                dockPosition.Y += 100;
            }
                return dockPosition;
            
        }
        /// <summary>
        /// Unlike the close-dock getters, this ignores the 10-unit range and always returns 1, 2 or
        /// 3. Ties keep the lower index: with distances 5, 5 and 3 it picks 1 and then 3.
        /// </summary>
        public static int getNearestDockIndex()
        {
            int closestIndex = 1;
            int shipTile = PlayerShip.getTile();
            if (Grid.Distance(DockPoints1, shipTile) > Grid.Distance(DockPoints2, shipTile))
            {
                closestIndex = 2;
            }
            // Here dock 3 is skipped when its dock tile is 0.
            if (DockPoints3 != 0)
            {
                if (closestIndex == 1)
                {
                    if (Grid.Distance(DockPoints1, shipTile) > Grid.Distance(DockPoints3, shipTile))
                    {
                        closestIndex = 3;
                    }
                }
                else
                {
                    if (Grid.Distance(DockPoints2, shipTile) > Grid.Distance(DockPoints3, shipTile))
                    {
                        closestIndex = 3;
                    }
                }

            }
            return closestIndex;
        }
        public static bool hasItem(TRADE_ITEM itemName)
        {
            // Port IDs 0 to 3 map to zones 1 to 4; any other ID, including -1 before Initialize,
            // reports the item as not stocked.
            switch(CurrentPortID)
            {
                case 0: // Level 1
                    return Zone1.hasItem(itemName);
                case 1: // Level 2
                    return Zone2.hasItem(itemName);
                case 2: // Level 3
                    return Zone3.hasItem(itemName);
                case 3: // Level 4
                    return Zone4.hasItem(itemName);
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Any index other than 1 or 2 tests dock 3, which counts as absent when its look-at tile
        /// is 0.
        /// </summary>
        public static bool isPortClose(int positionTile, uint index)
        {
            if (index == 1)
            {
                if (Grid.Distance(positionTile, DockPoints1) < 10f)
                {
                    return true;
                }
            }
            else if (index == 2)
            {
                if (Grid.Distance(positionTile, DockPoints2) < 10f)
                {
                    return true;
                }
            }
            else
            {
                if (DockLookAtPoints3 != 0)
                {
                    if (Grid.Distance(positionTile, DockPoints3) < 10f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static ushort getCurrentPrice(TRADE_ITEM itemName,bool SellFlag)
        {
            // Beginning of special gems
            if (SellFlag)
            {
                if(itemName == TRADE_ITEM.ruby)
                {
                    return 900;
                }
                if(itemName == TRADE_ITEM.emerald)
                {
                    return 750;
                }
                if(itemName == TRADE_ITEM.sapphire)
                {
                    return 600;
                }
                if(itemName == TRADE_ITEM.lapis)
                {
                    return 400;
                }
                if(itemName == TRADE_ITEM.tigers_eye)
                {
                    return 300;
                }
                if(itemName == TRADE_ITEM.pearl)
                {
                    return 100;
                }
            }
            // End of gems

            switch (CurrentPortID) 
            {
                case 0: // Level 1
                    return Zone1.getCurrentPrice(itemName);
                case 1: // Level 2
                    return Zone2.getCurrentPrice(itemName);
                case 2: // Level 3
                    return Zone3.getCurrentPrice(itemName);
                case 3: // Level 4
                    return Zone4.getCurrentPrice(itemName);
                default:
                    break;
            }
            // 0 is returned when CurrentPortID is outside 0 to 3.
            return 0;

        }

        /// <summary>
        /// Looks through the ports cyclically, starting after the current one, and returns the
        /// first nonzero price. For port 2 the order is 3, 0, 1, then 2 last; it returns 0 when no
        /// zone prices the item.
        /// </summary>
        public static ushort getPriceFromNearestPort(TRADE_ITEM itemName)
        {
            int portIndex = CurrentPortID;
            ushort itemPrice = 0;
            do
            {
                portIndex++;
                if (portIndex == 4)
                    portIndex = 0;
                switch (portIndex)
                {
                    case 0: // Level 1
                        itemPrice = Zone1.getCurrentPrice(itemName);
                        break;
                    case 1: // Level 2
                        itemPrice = Zone2.getCurrentPrice(itemName);
                        break;
                    case 2: // Level 3
                        itemPrice = Zone3.getCurrentPrice(itemName);
                        break;
                    case 3: // Level 4
                        itemPrice = Zone4.getCurrentPrice(itemName);
                        break;
                }
                if (itemPrice > 0)
                    return itemPrice;
            } while (portIndex != CurrentPortID);

            return 0;
        }

        public static short getCurrentPortID()
        {
            return CurrentPortID;
        }
        public static string getRandomDockNameAndIndex()
        {
            // The third dock is counted only when its dock tile is nonzero.
            int DockCount = 2;
            if (DockPoints3 != 0)
            {
                DockCount = 3;
            }

            int index = Grid.GetRandomInt(0, DockCount);
            // Result 0 maps to dock 1 and 1 maps to dock 2, while any other result maps to dock 3.
            // The returned name has "_" plus the dock number appended.
            if (index == 0)
            {
                return Name1 + "_1";
            }
            else if (index == 1)
            {
                return Name2 + "_2";
            }
            else
            {
                return Name3 + "_3";
            }
        }
    }
}
