/*
 * Checks plugin start-up through the test host. A normal load registers eleven badges and attaches
 * postfixes to stage start and to the classic and world-map menu updates. A load beside the
 * Archipelago plugin, or with the game root moved away, adds no patch.
 */
using BepInEx;
using BepInEx.Bootstrap;
using Example;
using FP2Lib.Badge;
using Xunit;

namespace Tests
{
    public class LoadTests
    {
        [Fact]
        public void LoadRegistersTheBadgesAndPatchesTheGame()
        {
            Game.Load();

            Assert.Equal(11, BadgeHandler.Badges.Count);
            Assert.Equal(1, Game.Postfixes(typeof(FPStage), "Start"));
            // One patcher method with two targets, beside another on the same method.
            Assert.Equal(1, Game.Postfixes(typeof(MenuClassic), "Update"));
            Assert.Equal(2, Game.Postfixes(typeof(MenuWorldMap), "State_Default"));
        }

        [Fact]
        public void AwakeRefusesBesideTheRandomizerOrWithoutTheBundle()
        {
            int patched = Game.Postfixes(typeof(FPStage), "Start");

            string output = Game.Output(() => Host.Load("CYROLIX_FP2_Archipelago"));
            // The entry is removed straight after, so later loads in the same process do not see
            // the randomizer as present.
            Chainloader.PluginInfos.Remove("CYROLIX_FP2_Archipelago");
            Assert.Contains("Detected the Archipelago mod", output);

            string root = Paths.GameRootPath;
            // Moving the game root to a folder that does not exist leaves mod_overrides missing,
            // and finally puts the root back even if the assertion throws.
            Paths.GameRootPath = root + @"\missing";
            try
            {
                Assert.Contains(@"missing\mod_overrides'", Game.Output(() => Host.Load()));
            }
            finally
            {
                Paths.GameRootPath = root;
            }
            // The count taken before both refused loads is unchanged, so neither refusal attached
            // a postfix.
            Assert.Equal(patched, Game.Postfixes(typeof(FPStage), "Start"));
        }
    }
}
