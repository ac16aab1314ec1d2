/*
 * Records which red rings were taken in a stage once the results screen opens, and unlocks the
 * one-life badge. Two Harmony postfixes run on FPResultsMenu.Start. One picks the per-stage array
 * in Plugin.save by the active scene name and overwrites it with FPStagePatcher.obtainedRings. The
 * other checks FPStagePatcher.acquiredRingsInLife. The change lives only in memory until the
 * SaveToFile postfix in FPSaveManagerPatcher writes Plugin.save to disk.
 */
using FP2Lib.Badge;
using HarmonyLib;
using UnityEngine.SceneManagement;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers
{
    class FPResultsMenuPatcher
    {
        /// <summary>
        /// Runs on every results screen; the stageHasRedRings guard keeps this method from touching
        /// any save array for stages without red rings.
        /// </summary>
        [HarmonyPatch(typeof(FPResultsMenu), "Start"), HarmonyPostfix]
        static void UpdateObtainedRedRings()
        {
            if (FPStagePatcher.stageHasRedRings)
            {
                // A scene name with no case falls through without writing anything, even when
                // stageHasRedRings is true.
                switch (SceneManager.GetActiveScene().name)
                {
                    case "DragonValley":
                        SetRingsInSave(Plugin.save.DragonValley);
                        break;
                    case "ShenlinPark":
                        SetRingsInSave(Plugin.save.ShenlinPark);
                        break;
                    case "AvianMuseum":
                        SetRingsInSave(Plugin.save.AvianMuseum);
                        break;
                    case "AirshipSigwada":
                        SetRingsInSave(Plugin.save.AirshipSigwada);
                        break;
                    case "TigerFalls":
                        SetRingsInSave(Plugin.save.TigerFalls);
                        break;
                    case "RobotGraveyard":
                        SetRingsInSave(Plugin.save.RobotGraveyard);
                        break;
                    case "ShadeArmory":
                        SetRingsInSave(Plugin.save.ShadeArmory);
                        break;
                    case "PhoenixHighway":
                        SetRingsInSave(Plugin.save.PhoenixHighway);
                        break;
                    case "ZaoLand":
                        SetRingsInSave(Plugin.save.ZaoLand);
                        break;
                    case "GlobeOpera1":
                        SetRingsInSave(Plugin.save.GlobeOpera1);
                        break;
                    case "GlobeOpera2":
                        SetRingsInSave(Plugin.save.GlobeOpera2);
                        break;
                    case "PalaceCourtyard":
                        SetRingsInSave(Plugin.save.PalaceCourtyard);
                        break;
                    case "TidalGate":
                        SetRingsInSave(Plugin.save.TidalGate);
                        break;
                    case "ZulonJungle":
                        SetRingsInSave(Plugin.save.ZulonJungle);
                        break;
                    case "NalaoLake":
                        SetRingsInSave(Plugin.save.NalaoLake);
                        break;
                    case "SkyBridge":
                        SetRingsInSave(Plugin.save.SkyBridge);
                        break;
                    case "LightningTower":
                        SetRingsInSave(Plugin.save.LightningTower);
                        break;
                    case "AncestralForge":
                        SetRingsInSave(Plugin.save.AncestralForge);
                        break;
                    case "MagmaStarscape":
                        SetRingsInSave(Plugin.save.MagmaStarscape);
                        break;
                    case "GravityBubble":
                        SetRingsInSave(Plugin.save.GravityBubble);
                        break;
                    // The four Bakunawa scenes are numbered while their save fields carry separate
                    // names; each number maps to one field, e.g. Bakunawa3 writes to
                    // InversionDynamo.
                    case "Bakunawa1":
                        SetRingsInSave(Plugin.save.BakunawaRush);
                        break;
                    case "Bakunawa2":
                        SetRingsInSave(Plugin.save.ClockworkArboretum);
                        break;
                    case "Bakunawa3":
                        SetRingsInSave(Plugin.save.InversionDynamo);
                        break;
                    case "Bakunawa4":
                        SetRingsInSave(Plugin.save.LunarCannon);
                        break;
                }
            }
        }

        /// <summary>
        /// A second postfix on the same Start method; Harmony applies both, and neither uses the
        /// other's result.
        /// </summary>
        [HarmonyPatch(typeof(FPResultsMenu), "Start"), HarmonyPostfix]
        static void UnlockFiveInOne()
        {
            // Needs exactly 5; unlike UpdateObtainedRedRings it does not check stageHasRedRings
            // first, and the badge ID must match one registered in Plugin.Awake.
            if (FPStagePatcher.acquiredRingsInLife == 5)
            {
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_fiveinone");
            }
        }

        // Helper Functions
        internal static void SetRingsInSave(bool[] saveArray)
        {
            // Writes into the array passed in rather than replacing it, so the field inside
            // Plugin.save changes in place; the array must hold at least five entries or indexing
            // throws IndexOutOfRangeException.
            saveArray[0] = FPStagePatcher.obtainedRings[0];
            saveArray[1] = FPStagePatcher.obtainedRings[1];
            saveArray[2] = FPStagePatcher.obtainedRings[2];
            saveArray[3] = FPStagePatcher.obtainedRings[3];
            saveArray[4] = FPStagePatcher.obtainedRings[4];
        }
    }
}
