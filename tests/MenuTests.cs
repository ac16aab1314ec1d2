/*
 * Drives the classic menu and the world map through host commands and checks the red ring HUD and
 * badge unlocks that follow from Plugin.save. Each test loads first and then writes the save
 * arrays directly, so the menu frames read exactly that prepared state.
 */
using System.Reflection;
using Example;
using Freedom_Planet_2_Red_Star_Rings;
using Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts;
using Freedom_Planet_2_Red_Star_Rings.Patchers;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void MenuHudShowsTheSavedRingsOfAStageOnly()
        {
            Game.Load();
            // Saved indices 0 and 2 appear as the digits 1,0,1,0,0, one digit per ring in index
            // order.
            Plugin.save.BakunawaRush[0] = true;
            Plugin.save.BakunawaRush[2] = true;

            Host.Run("classic 24");
            Assert.True(MenuPatcher.redRingHud.activeSelf);
            Assert.Equal("Record Text", MenuPatcher.redRingHud.transform.parent.gameObject.name);
            Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Game.Digits(MenuPatcher.redRingHud));
            // The same stage number opened as a hub entry hides the HUD, and so does entry 8.
            Host.Run("classic 24 hub");
            Assert.False(MenuPatcher.redRingHud.activeSelf);
            Host.Run("classic 8");
            Assert.False(MenuPatcher.redRingHud.activeSelf);

            Host.Run("map 24 STAGE 0");
            Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Game.Digits(MenuPatcher.redRingHud));
            Assert.True(MenuPatcher.redRingHud.activeSelf);
            Host.Run("map 24 HUB 0");
            Assert.False(MenuPatcher.redRingHud.activeSelf);
            // With flag 5 at 1 the STAGE entry at index 5 hides the HUD; at 2 the LAB entry there
            // shows it.
            Host.Run("flag 5 1");
            Host.Run("map 24 STAGE 5");
            Assert.False(MenuPatcher.redRingHud.activeSelf);
            Host.Run("flag 5 2");
            Host.Run("map 24 LAB 5");
            Assert.True(MenuPatcher.redRingHud.activeSelf);
        }

        [Fact]
        public void MenuFramesUnlockTheCollectionBadges()
        {
            Game.Load();
            Plugin.save.DragonValley = new[] { true, true, true, true, true };
            Plugin.save.ShenlinPark = new[] { true, true, true, true, true };

            // Two complete stages unlock only the first collection badge.
            Host.Run("classic 1");
            Assert.Equal(new[] { "Red Ring Hunter 1" }, Game.Unlocked());

            // Filling every RedRingSave field with five true rings unlocks ten badges, the top one
            // among them, from a world map frame rather than the classic menu.
            foreach (FieldInfo stage in typeof(RedRingSave).GetFields()) stage.SetValue(Plugin.save, new[] { true, true, true, true, true });
            Host.Run("map 1 STAGE 0");
            Assert.Equal(10, Game.Unlocked().Length);
            Assert.Contains("Ultimate Red Ring Hunter", Game.Unlocked());
        }
    }
}
