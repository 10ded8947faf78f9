/*
 * Drives Menu_Manager screens built from Content/Menu files by feeding points in design-space
 * coordinates to handleInput and checking the action string it returns and the static result
 * variables it sets. With the press flag false, a point over a button returns "NULL" where true
 * triggers it. The settings test writes the real settings file, so it keeps a copy first and puts
 * it back in finally.
 */
using System.IO;
using Microsoft.Xna.Framework;
using PhantasmLib;
using Xunit;

namespace Valmelor.Tests
{
    public class MenuTests
    {
        // Button centres in design space, from Content/Menu/*.txt
        static readonly Vector2 NewGame = new Vector2(640, 325), LoadGame = new Vector2(640, 395), Settings = new Vector2(640, 465), Exit = new Vector2(640, 535);
        /// <summary>
        /// Settings overlay controls: the Next arrows of the resolution, full-screen and preset
        /// rows at x 850, and the music volume's down arrow.
        /// </summary>
        static readonly Vector2 ResolutionNext = new Vector2(850, 170), FullScreenNext = new Vector2(850, 225), PresetNext = new Vector2(850, 335), MusicDown = new Vector2(610, 390);
        static readonly Vector2 Apply = new Vector2(500, 567), Back = new Vector2(780, 567);

        [Fact]
        public void TitleMenuActions()
        {
            Menu_Manager menu = new Menu_Manager("title");
            Assert.Equal("NULL", menu.handleInput(Exit, false));
            Assert.Equal("EXIT", menu.handleInput(Exit, true));
            Assert.Equal("load game", menu.handleInput(LoadGame, true));
            // Slot 1's row of the load overlay; choosing it closes the overlay and records the
            // slot number.
            Assert.Equal("CloseMenu", menu.handleInput(new Vector2(445, 180), true)); // slot 1: pick and close
            Assert.Equal(1, Menu_Manager.getIntVar2());
            Assert.Equal("settings", menu.handleInput(Settings, true));
            Assert.Equal("settings", menu.getMenu1Name());
            Assert.Equal("NULL", menu.handleInput(Exit, true)); // title buttons are covered by the overlay
            Assert.Equal("CloseMenu", menu.handleInput(Back, true));
            // With no overlay open the overlay name reads as the string "null".
            Assert.Equal("null", menu.getMenu1Name());
            menu.handleInput(NewGame, true);
            // New Game records slot 0 in the same variable the load slots use.
            Assert.Equal(0, Menu_Manager.getIntVar2());
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            // The user's actual settings file, so its content is saved here and restored in
            // finally.
            string path = Graphics_Settings.getSettingsPath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                Graphics_Settings.screenWidth = 1280;
                Graphics_Settings.screenHeight = 720;
                Graphics_Settings.FullScreen = false;
                Graphics_Settings.BloomSetting = 7;
                Graphics_Settings.VolumeBG = 0.5f;
                Menu_Manager menu = new Menu_Manager("title");
                menu.handleInput(Settings, true);
                // Fills the overlay's boxes from Graphics_Settings after it opened, so the
                // resolution box shows 1280x720.
                menu.LoadSettings();
                Assert.Equal("1280x720", menu.getTextBoxTextID("resolution"));
                // One step each: 1280x720 to 1366x768, windowed to full screen, bloom 7 to 0,
                // music 0.5 down to 0.4; Apply writes the file and returns "initializeGraphics".
                menu.handleInput(ResolutionNext, true);
                menu.handleInput(FullScreenNext, true);
                menu.handleInput(PresetNext, true);
                menu.handleInput(MusicDown, true);
                Assert.Equal("initializeGraphics", menu.handleInput(Apply, true));

                // Overwritten in memory so that LoadSettings can only get the asserted values back
                // from the file.
                Graphics_Settings.screenWidth = 0;
                Graphics_Settings.FullScreen = false;
                Graphics_Settings.BloomSetting = 3;
                Graphics_Settings.LoadSettings();
                Assert.Equal(1366, Graphics_Settings.screenWidth);
                Assert.Equal(768, Graphics_Settings.screenHeight);
                Assert.True(Graphics_Settings.FullScreen);
                Assert.Equal(0, Graphics_Settings.BloomSetting);
                Assert.Equal(0.4f, Graphics_Settings.VolumeBG, 3);

                // With no file LoadSettings leaves screenWidth as it was, here 1280.
                File.Delete(path);
                Graphics_Settings.screenWidth = 1280;
                Graphics_Settings.LoadSettings();
                Assert.Equal(1280, Graphics_Settings.screenWidth);
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllText(path, saved);
                }
                else
                {
                    File.Delete(path);
                }
                // screenWidth is already back at 1280 from above, so it is not reset here.
                Graphics_Settings.screenHeight = 720;
                Graphics_Settings.FullScreen = false;
                Graphics_Settings.BloomSetting = 0;
                Graphics_Settings.VolumeBG = 0.8f;
            }
        }

        [Fact]
        public void SmallBoxClampsQuantityAndConfirmsPurchase()
        {
            Menu_Manager menu = new Menu_Manager("trade shop");
            // Pressing the first goods row opens the small quantity box for Beads.
            Assert.Equal("small box", menu.handleInput(new Vector2(287, 197), true));
            Assert.Equal("Beads", menu.getTextBoxTextID("name"));
            menu.setTextBoxTextID("buy_price", "100");
            menu.setTextboxMaxValue(5, "qty_buy");
            // Max fills in the limit of 5; +1 at the limit leaves 5 rather than going to 6.
            menu.handleInput(new Vector2(805, 246), true); // Max
            menu.handleInput(new Vector2(740, 246), true); // +1 stays at the max
            Assert.Equal("5", menu.getTextBoxTextID("qty_buy"));
            // Buy closes the box, sets both result flags and hands over name, quantity and price
            // as strings.
            Assert.Equal("CloseMenu", menu.handleInput(new Vector2(520, 330), true)); // Buy
            Assert.True(Menu_Manager.getBoolVar1() && Menu_Manager.getBoolVar2());
            Assert.Equal(new[] { "Beads", "5", "100" }, new[] { Menu_Manager.getString1(), Menu_Manager.getString2(), Menu_Manager.getString3() });
            // Only the box closes: the trade shop stays the open menu with no overlay on top.
            Assert.Equal("trade shop", menu.getMenuName());
            Assert.Equal("null", menu.getMenu1Name());
            // Any next call, even with no press, clears BoolVar1, so a purchase must be read
            // before the following input.
            menu.handleInput(Vector2.Zero, false);
            Assert.False(Menu_Manager.getBoolVar1());
        }
    }
}
