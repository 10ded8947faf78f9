/*
 * Drives the port shop menus through Menu_Manager.handleInput with design-space button centres,
 * then does by hand what PlayerShip would do next: read Menu_Manager's static string and bool
 * results and pass them to Inventory, Armoury or Alchemy. SetUp reloads the asset handler, one
 * zone's port prices and the three stores before a trading test. Two reflection helpers reach
 * PlayerShip's non-public static methods and fields. This lets the shipwright test hand PlayerShip
 * its own Robot and menu before running the merchandise button checks.
 */
using System.Globalization;
using System.Reflection;
using A_Dalrilin_Game;
using Microsoft.Xna.Framework;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    // Port shops as PlayerShip joins them: Menu_Manager (trade shop, small box, ship merchandise) with
    // Ports, Inventory, Armoury and Alchemy. Game statics are shared: keep these in one class.
    public class ShopTests
    {
        /// <summary>
        /// A single instance serves every SetUp call and the Grid and Robot_Handler loading in the
        /// upgrade test.
        /// </summary>
        static readonly BlankContent content = new BlankContent();
        // button centres in design space, from Content/Menu/*.txt
        static readonly Vector2 Timber = new Vector2(992, 197), Cannon = new Vector2(770, 167);
        /// <summary>
        /// These are the small box's quantity buttons for the "qty_buy" text box, used by both the
        /// trade shop and the ammo shop tests.
        /// </summary>
        static readonly Vector2 BuyPlus = new Vector2(739, 246), BuyMinus = new Vector2(684, 246), BuyMax = new Vector2(805, 246);
        /// <summary>
        /// Both report "CloseMenu". Buy sets Menu_Manager's two bool results, while Cancel leaves
        /// the first one false.
        /// </summary>
        static readonly Vector2 Buy = new Vector2(520, 330), Cancel = new Vector2(755, 505);
        /// <summary>
        /// These are shipwright buttons of the "ship merchandise" menu.
        /// </summary>
        static readonly Vector2 Storage500 = new Vector2(425, 262), Storage999 = new Vector2(855, 382), Hull = new Vector2(425, 442);

        /// <summary>
        /// The zone is zero-based but the level folders count from one, so zone 0 reads Terrain_1
        /// and zone 3 reads Terrain_4.
        /// </summary>
        static void SetUp(short zone)
        {
            Asset_Handler.StaticInit(null, content, false);
            Ports.Initialize("./Content/Levels\\Terrain_" + (zone + 1) + "\\Port Tiles.txt", zone); // as main.cs
            Inventory.Initialize();
            Armoury.Initialize();
            Alchemy.Initialize();
        }

        /// <summary>
        /// Looks up a non-public static PlayerShip method by name, invokes it and casts the result.
        /// Void methods such as checkMerchandiseButtons are called with T as object and their null
        /// result is ignored.
        /// </summary>
        static T Call<T>(string method, params object[] args)
        {
            return (T)typeof(PlayerShip).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        /// <summary>
        /// Writes a non-public static PlayerShip field, so PlayerShip's own methods act on the
        /// Robot and Menu_Manager built by the test.
        /// </summary>
        static void SetPlayerShip(string field, object value)
        {
            typeof(PlayerShip).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        /// <summary>
        /// Uses the invariant culture so menu strings parse the same way whatever the machine's
        /// culture is.
        /// </summary>
        static int Parse(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void BuyingGoodsTakesPriceTimesAmountUpToTheStorageLimit()
        {
            SetUp(0);
            PlayerShip.GoldCoins = 1000000;
            Menu_Manager menu = new Menu_Manager("trade shop");
            // Clicking a good opens the small box and puts the good's name in its "name" text box,
            // which getItemFromName maps back to a TRADE_ITEM.
            Assert.Equal("small box", menu.handleInput(Timber, true));
            TRADE_ITEM item = Call<TRADE_ITEM>("getItemFromName", menu.getTextBoxTextID("name"));
            Assert.Equal(TRADE_ITEM.timber, item);
            // what PlayerShip sets when the small box opens, then Max and Buy
            ushort price = Ports.getCurrentPrice(item, false);
            Assert.InRange(price, 1500, 1799);
            menu.setTextBoxTextID("buy_price", price.ToString());
            // The cap is whichever is lower, affordability or storage. With 1,000,000 gold and a
            // price of at most 1799, gold allows at least 555, so the 200 storage limit binds, as
            // asserted below.
            menu.setTextboxMaxValue((short)Inventory.getMaxBuyNumber(item, price), "qty_buy");
            menu.handleInput(BuyMax, true);
            Assert.Equal("CloseMenu", menu.handleInput(Buy, true));
            Assert.True(Menu_Manager.getBoolVar1() && Menu_Manager.getBoolVar2());
            Assert.Equal("trade shop", menu.getMenuName());
            // The three strings are the item name, the quantity and the unit price, matching
            // BuyItem's argument order. Its return value is the total cost taken from the gold.
            PlayerShip.GoldCoins -= Inventory.BuyItem(Call<TRADE_ITEM>("getItemFromName", Menu_Manager.getString1()),
                Parse(Menu_Manager.getString2()), Parse(Menu_Manager.getString3()));

            Assert.Equal(200, Inventory.getCount(TRADE_ITEM.timber));
            Assert.Equal(1000000 - 200 * price, PlayerShip.GoldCoins); // 200 timber cost well above 65535
            // With 200 held, storage is full: the maximum is 0, a further BuyItem returns 0 and
            // the count is unchanged.
            Assert.Equal(0, Inventory.getMaxBuyNumber(TRADE_ITEM.timber, price));
            Assert.Equal(0, Inventory.BuyItem(TRADE_ITEM.timber, 5, price));
            Assert.Equal(200, Inventory.getCount(TRADE_ITEM.timber));
            // affordability bounds the other goods
            PlayerShip.GoldCoins = 1000;
            // The quantity is floored: 1000 gold / 300 = 3.
            Assert.Equal(3, Inventory.getMaxBuyNumber(TRADE_ITEM.silk, 300));
            // the bought price is averaged over the goods on hand
            Inventory.BuyItem(TRADE_ITEM.silk, 8, 100);
            Inventory.BuyItem(TRADE_ITEM.silk, 2, 200);
            // (8 × 100 + 2 × 200) / 10 = 120.
            Assert.Equal(120, Inventory.getAverageBoughtPrice(TRADE_ITEM.silk));
            Inventory.SellItems(TRADE_ITEM.silk, 10, 300);
            // Selling all 10 empties the holding, so the next purchase averages to its own price
            // of 50 rather than mixing with the old 120.
            Inventory.BuyItem(TRADE_ITEM.silk, 1, 50);
            Assert.Equal(50, Inventory.getAverageBoughtPrice(TRADE_ITEM.silk));
        }

        [Fact]
        public void AGoodThePortDoesNotStockSellsAtTheNextStockingZonesPrice()
        {
            SetUp(0);
            // Buying at price 0 only puts 10 papyrus in the hold, so there is something to sell.
            Inventory.BuyItem(TRADE_ITEM.papyrus, 10, 0);
            Assert.False(Ports.hasItem(TRADE_ITEM.papyrus));
            // A port that does not stock a good quotes 0 for it.
            Assert.Equal(0, Ports.getCurrentPrice(TRADE_ITEM.papyrus, true));
            ushort price = Ports.getPriceFromNearestPort(TRADE_ITEM.papyrus); // zone 2's papyrus
            Assert.InRange(price, 2200, 2499);
            Assert.InRange(Ports.getPriceFromNearestPort(TRADE_ITEM.turqoise), 4000, 5499); // zone 2 skipped, zone 3's
            // Asking to sell 15 while holding 10 pays for 10 only.
            Assert.Equal(10 * price, Inventory.SellItems(TRADE_ITEM.papyrus, 15, price)); // no more than held
            Assert.Equal(0, Inventory.getCount(TRADE_ITEM.papyrus));
            // gems: fixed sale price, never bought
            Assert.Equal(900, Ports.getCurrentPrice(TRADE_ITEM.ruby, true));
            Assert.Equal(0, Ports.getCurrentPrice(TRADE_ITEM.ruby, false));

            // Reloads the ports for zone index 3, which is Terrain_4.
            SetUp(3); // from zone 4 the search wraps round to zone 2
            Assert.InRange(Ports.getPriceFromNearestPort(TRADE_ITEM.papyrus), 2200, 2499);
            Assert.InRange(Ports.getCurrentPrice(TRADE_ITEM.ivory, true), 15000, 17999);
        }

        [Fact]
        public void AnUpgradeIsSoldOnceAndStorage999IsNotDroppedTo500()
        {
            SetUp(0);
            Grid.StaticInit(content, "Terrain_1.txt");
            Robot_Handler.staticInit(content);
            // The player ship is placed on tile 2030 of the level grid loaded just above.
            Robot player = new Robot(Robot_Handler.LoadLevelRobot("slam_01playership"), 2030, null, EnemyLookATType.PLAYER_SHIP, 0, 2030);
            SetPlayerShip("player", player);
            PlayerShip.GoldCoins = 100000;
            PlayerShip.XP = 1000;
            Menu_Manager menu = new Menu_Manager("ship merchandise");
            SetPlayerShip("menu", menu);
            // This runs after the menu is handed to PlayerShip, so the button checks apply to this
            // menu instance.
            Call<object>("checkMerchandiseButtons");
            menu.handleInput(Storage999, true);
            // A successful purchase reports its action name in Menu_Manager's first string.
            Assert.Equal("MaxSlots", Menu_Manager.getString1());
            Inventory.setMAXSlots(); // what PlayerShip does for "MaxSlots"
            // setHealth adds its argument to the maximum: 100 + 100 / 2 = 150.
            player.setHealth(player.getHealth() / 2); // and for "HP": 100 -> 150
            // Clears the result string so later clicks are judged only by what they write.
            Menu_Manager.setStringVar1("");

            menu = new Menu_Manager("ship merchandise"); // back in the shipwright
            SetPlayerShip("menu", menu);
            Call<object>("checkMerchandiseButtons");
            // Once the 999 storage has been bought, none of the three buttons (including the
            // smaller 500 storage and the hull already taken) produces an action.
            foreach (Vector2 bought in new[] { Storage500, Storage999, Hull })
            {
                menu.handleInput(bought, true);
                Assert.Equal("", Menu_Manager.getString1());
            }
            // At price 1 and 100000 gold, storage is the bound, and it is still 999.
            Assert.Equal(999, Inventory.getMaxBuyNumber(TRADE_ITEM.beads, 1));
            Assert.Equal(150f, player.getHealth());
            // too little XP or gold keeps an upgrade shut too
            PlayerShip.XP = 100;
            menu = new Menu_Manager("ship merchandise");
            SetPlayerShip("menu", menu);
            Call<object>("checkMerchandiseButtons");
            // With 100 XP, an upgrade needing 200 stays shut even with enough gold.
            menu.handleInput(new Vector2(425, 322), true); // cannon store, 200 XP
            Assert.Equal("", Menu_Manager.getString1());
        }

        [Fact]
        public void SmallBoxQuantityStaysBetweenItsMinAndMaxAndCancelBuysNothing()
        {
            SetUp(0);
            // SetUp has not been called here, so this menu is built on the state the earlier
            // statements left.
            Menu_Manager menu = new Menu_Manager("ammo shop");
            Assert.Equal("small box", menu.handleInput(Cannon, true));
            menu.setTextboxMaxValue(3, "qty_buy");
            menu.setTextboxMinValue(0, "qty_buy");
            // The minimum is 0, so pressing minus at 0 leaves 0.
            menu.handleInput(BuyMinus, true);
            Assert.Equal("0", menu.getTextBoxTextID("qty_buy"));
            for (int i = 0; i < 5; i++)
            {
                menu.handleInput(BuyPlus, true);
            }
            // Five plus clicks stop at the maximum of 3.
            Assert.Equal("3", menu.getTextBoxTextID("qty_buy"));
            menu.setTextboxMaxValue(1, "qty_buy"); // a lower limit pulls the quantity down
            Assert.Equal("1", menu.getTextBoxTextID("qty_buy"));
            Assert.Equal("CloseMenu", menu.handleInput(Cancel, true));
            Assert.False(Menu_Manager.getBoolVar1());
            Assert.Equal("ammo shop", menu.getMenuName());
            // The second menu name is the literal string "null" here.
            Assert.Equal("null", menu.getMenu1Name());
            // cannons and spells: fixed prices, each type up to its store limit until the upgrade
            Assert.Equal(50 * 18, Armoury.BuyItem(CANNON.Cannon1, 60));
            Assert.Equal(0, Armoury.BuyItem(CANNON.Cannon1, 1));
            Armoury.setNUMBER_OF_SLOTS();
            PlayerShip.GoldCoins = 1000000;
            // After the slot upgrade, and with ample gold, 50 more of the same cannon can be
            // bought.
            Assert.Equal(50, Armoury.getMaxBuyNumber(CANNON.Cannon1));
            Alchemy.setNUMBER_OF_SLOTS();
            // Asking for 60 of this spell buys 50 at 2700 each, 135000 in all.
            Assert.Equal(50 * 2700, Alchemy.BuyItem(MAGIC.Magic16, 60));
        }

        /// <summary>
        /// The equip click is reported only on the frame of the press: the next update with the
        /// button up resets the result to -1.
        /// </summary>
        [Fact]
        public void AnEquipClickLastsOneFrame()
        {
            Menu_Manager menu = new Menu_Manager("weapon screen");
            menu.handleInput(new Vector2(356, 157), true);
            Assert.Equal(1, Menu_Manager.getIntVar1());
            // left set, an equipped cannon came back into a slot the player had just emptied
            menu.handleInput(new Vector2(356, 157), false);
            Assert.Equal(-1, Menu_Manager.getIntVar1());
        }
    }
}
