/*
 * Checks how collected rings reach Plugin.save and the per-slot JSON files. A finished stage
 * stores each ring by its index, the five-in-one badge depends on a single life, and slots save,
 * load and delete through a file in the profile folder.
 */
using System.IO;
using System.Linq;
using Example;
using FP2Lib.Tools;
using Freedom_Planet_2_Red_Star_Rings;
using Xunit;

namespace Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Player positions on Shenlin Park's five rings, in ring order; moving onto one collects
        /// it.
        /// </summary>
        static readonly string[] shenlinParkRings = { "move 1160 -1312", "move 8736 -168", "move 21920 -528", "move 41040 -344", "move 58608 -248" };

        [Fact]
        public void ResultsGoIntoTheStagesSaveField()
        {
            Game.Load();
            Host.Run("stage Bakunawa1");
            // These two positions collect indices 0 and 2, which finish then writes into
            // BakunawaRush.
            Host.Run("move 16480 -1312");
            Host.Run("move 52144 -1568");

            Host.Run("finish");

            Assert.Equal(new[] { true, false, true, false, false }, Plugin.save.BakunawaRush);
        }

        [Fact]
        public void FiveInOneNeedsAllFiveRingsInOneLife()
        {
            Game.Load();
            Host.Run("stage ShenlinPark");
            Host.Run(shenlinParkRings[0]);
            Host.Run("checkpoint");
            foreach (string move in shenlinParkRings.Skip(1)) Host.Run(move);
            // Dying after the checkpoint keeps ring 0 but restarts the life count, so retaking the
            // other four reaches only four in one life and no badge unlocks.
            Host.Run("die");
            foreach (string move in shenlinParkRings.Skip(1)) Host.Run(move);
            Host.Run("finish");
            Assert.Empty(Game.Unlocked());

            Host.Run("stage ShenlinPark");
            // A fresh run taking all five without dying unlocks the badge.
            foreach (string move in shenlinParkRings) Host.Run(move);
            Host.Run("finish");
            Assert.Equal(new[] { "Red Ring Perfectionist" }, Game.Unlocked());
        }

        [Fact]
        public void SaveSlotsRoundTripThroughTheirFiles()
        {
            Game.Load();
            string file = GameInfo.getProfilePath() + @"\1_redrings.json";
            // Clearing slot 2 first makes loading it yield empty arrays whatever earlier runs
            // stored.
            Host.Run("delete 2");
            Plugin.save.BakunawaRush[2] = true;

            Host.Run("save 1");
            Assert.True(File.Exists(file));
            Host.Run("load 2");
            Assert.Equal(new bool[5], Plugin.save.BakunawaRush);
            Host.Run("load 1");
            Assert.Equal(new[] { false, false, true, false, false }, Plugin.save.BakunawaRush);

            // Deleting slot 1 removes its file and also clears the in-memory save.
            Host.Run("delete 1");
            Assert.False(File.Exists(file));
            Assert.Equal(new bool[5], Plugin.save.BakunawaRush);
        }
    }
}
