/*
 * Checks ring placement, fading of saved rings, the in-stage HUD, pickup by overlap and checkpoint
 * respawn. Each test loads and then enters a scene by name. FPStagePatcher.obtainedRings and
 * acquiredRingsInLife hold the state of the current run and are read straight from the patcher.
 */
using Example;
using Freedom_Planet_2_Red_Star_Rings;
using Freedom_Planet_2_Red_Star_Rings.Patchers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StageTests
    {
        [Fact]
        public void StageStartPlacesTheRingsWithTheSceneTweakAndFadesSavedOnes()
        {
            Game.Load();
            // Game.Alpha takes a 1-based ring number: saved index 3 shows as Alpha(4) at 0.5,
            // while ring 3, not saved, stays at 1.
            Plugin.save.DragonValley[3] = true;

            Host.Run("stage DragonValley");

            Assert.Equal(new Vector3(9808, -1224, 0), GameObject.Find("Red Star Ring 1").transform.position);
            Transform ring2 = GameObject.Find("Red Star Ring 2").transform;
            // For this scene ring 2 is parented to a floating platform, and its world position is
            // checked through that parent.
            Assert.Equal(GameObject.Find("DV Floating Platform (6)").transform, ring2.parent);
            Assert.Equal(new Vector3(19928, -1792, 0), ring2.position);
            Assert.Equal(new Vector3(58432, -2496, 0), GameObject.Find("Red Star Ring 5").transform.position);
            Assert.Equal(0.5f, Game.Alpha(4));
            Assert.Equal(1f, Game.Alpha(3));
            // Rings already saved start the run marked in obtainedRings.
            Assert.Equal(new[] { false, false, false, true, false }, FPStagePatcher.obtainedRings);
        }

        [Fact]
        public void AnUnlistedSceneGetsNoRingsAndNoHud()
        {
            Game.Load();

            Host.Run("stage MenuTitle");
            // A scene without a ring list gets the flag off, no ring objects and no HUD clone.
            Assert.False(FPStagePatcher.stageHasRedRings);
            Assert.Null(GameObject.Find("Red Star Ring 1"));
            Assert.Null(GameObject.Find("Hud Red Rings(Clone)"));
        }

        [Fact]
        public void StageHudLightsTheObtainedRings()
        {
            Game.Load();
            Plugin.save.ShenlinPark[1] = true;

            Host.Run("stage ShenlinPark");

            Assert.Equal("Timer Panel", FPHudMasterPatcher.redRingHud.transform.parent.gameObject.name);
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, Game.Digits(FPHudMasterPatcher.redRingHud));
        }

        [Fact]
        public void TouchingARingTakesIt()
        {
            Game.Load();
            Host.Run("stage DragonValley");

            // The ring's hitbox reaches 32 from its centre, the player's 16 from his.
            Host.Run("move 9857 -1224");
            // At 49 units apart the two reaches (32 + 16 = 48) do not meet.
            Assert.False(FPStagePatcher.obtainedRings[0]);

            // At 47 they overlap: the pickup prints obj_redring, marks index 0, counts one ring
            // this life, lights the first digit and removes the ring object.
            Assert.Contains("obj_redring", Game.Output(() => Host.Run("move 9855 -1224")));
            Assert.True(FPStagePatcher.obtainedRings[0]);
            Assert.Equal(1, FPStagePatcher.acquiredRingsInLife);
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Game.Digits(FPHudMasterPatcher.redRingHud));
            Assert.Null(GameObject.Find("Red Star Ring 1"));
        }

        [Fact]
        public void RespawnKeepsTheRingsHeldAtTheCheckpoint()
        {
            Game.Load();
            Host.Run("stage DragonValley");
            Host.Run("move 9808 -1224");
            Host.Run("checkpoint");
            Host.Run("move 28568 -744");

            // The ring held at the checkpoint stays obtained and faded, the one taken after it is
            // not kept, and the life count restarts at zero.
            Host.Run("die");

            Assert.Equal(new[] { true, false, false, false, false }, FPStagePatcher.obtainedRings);
            Assert.Equal(0, FPStagePatcher.acquiredRingsInLife);
            Assert.Equal(0.5f, Game.Alpha(1));
            Assert.Equal(1f, Game.Alpha(3));
            Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Game.Digits(FPHudMasterPatcher.redRingHud));

            // Entering the stage again without a finish clears obtainedRings, as nothing was
            // saved.
            Host.Run("stage DragonValley");
            Assert.Equal(new bool[5], FPStagePatcher.obtainedRings);
        }
    }
}
