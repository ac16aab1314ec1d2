/*
 * Adds a red-ring HUD to the classic stage-select and adventure world-map menus through Harmony
 * postfixes, and keeps it in step with the save data. Each menu's Start spawns the HUD under its
 * record text and stores it in the shared static field. The header and map-state postfixes then
 * look up the highlighted stage's ID and either show its five ring flags as digits or hide the
 * HUD. Another postfix on both menus re-checks the save on every call and unlocks a badge for each
 * completed group of stages. The update postfixes depend on Start having run first, because they
 * use redRingHud.
 */
using FP2Lib.Badge;
using HarmonyLib;
using System;
using System.Linq;
using UnityEngine;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers { 
    class MenuPatcher {
        /// <summary>
        /// Shared by both menus, it holds whichever HUD instance the latest Start created.
        /// </summary>
        public static GameObject redRingHud;

        [HarmonyPostfix]
        [HarmonyPatch(typeof(MenuClassic), "Start")]
        static void ClassicModeSpawn(MenuClassic __instance)
        {
            SpawnHUD(__instance.textRecord.transform);
        }

        [HarmonyPostfix]
        [HarmonyPatch(typeof(MenuWorldMap), "Start")]
        static void AdventureModeSpawn(MenuWorldMap __instance)
        {
            SpawnHUD(__instance.textRecord.transform);
        }
        /// <summary>
        /// Creates a new HUD instance from the asset bundle each time a menu starts and parents it
        /// to the given transform; -540, 34, 4 is its offset inside that parent.
        /// </summary>
        static void SpawnHUD(Transform parent)
        {
            redRingHud = UnityEngine.Object.Instantiate(Plugin.redRingAssetBundle.LoadAsset<GameObject>("Hud Red Rings"));
            redRingHud.transform.parent = parent;
            redRingHud.transform.localPosition = new Vector3(-540, 34, 4);
        }

        [HarmonyPostfix]
        [HarmonyPatch(typeof(MenuClassic), "UpdateHeader")]
        static void UpdateHUDClassic(MenuClassic __instance, ref int ___currentTile)
        {
            if (__instance.stages[___currentTile].hub)
            {
                redRingHud.SetActive(false);
                return;
            }    
            // Passes the tile's stageID, not the tile index, so the lookup uses game stage
            // numbers.
            UpdateHUD(__instance.stages[___currentTile].stageID);
        }

        [HarmonyPostfix]
        [HarmonyPatch(typeof(MenuWorldMap), "State_Default")]
        static void UpdateHUDAdventure(ref FPMap[] ___renderedMap, ref int ___currentMap, ref int ___currentLocation)
        {
            FPMapLocation currentSelected = ___renderedMap[___currentMap].locations[___currentLocation];
            // Shows rings only for STAGE or LAB locations whose requirement flag is 0 or whose
            // story flag value is above 1; every other location hides the HUD.
            if ((currentSelected.type == FPMapLocationType.STAGE || currentSelected.type == FPMapLocationType.LAB) && (currentSelected.requirements.self == 0 || FPSaveManager.storyFlag[currentSelected.requirements.self] > 1))
            {
                UpdateHUD(currentSelected.pointers.stageID);
                return;
            }
            redRingHud.SetActive(false);
        }

        /// <summary>
        /// Maps a game stage ID to its save array. Any ID not listed, such as 8, 13, 22, 25 or
        /// anything above 28, falls to the default case and leaves the HUD hidden.
        /// </summary>
        static void UpdateHUD(int stageID)
        {
            // Activates the HUD and writes one digit per array slot, 1 for collected and 0 for
            // not; for example, flags true,false,true,false,false give the digits 1,0,1,0,0. The
            // HUD needs at least as many children as the array has entries.
            void UpdateRings(bool[] saveArray)
            {
                redRingHud.SetActive(true);
                for (int i = 0; i < saveArray.Length; ++i)
                {
                    if (saveArray[i])
                        redRingHud.transform.GetChild(i).GetComponent<FPHudDigit>().SetDigitValue(1);
                    else
                        redRingHud.transform.GetChild(i).GetComponent<FPHudDigit>().SetDigitValue(0);
                }
            }

            // Hidden first so that only a matched stage turns it back on.
            redRingHud.SetActive(false);
            switch (stageID)
            {
                case 1:    // Dragon Valley
                    UpdateRings(Plugin.save.DragonValley);
                    break;
                case 2:    // Shenlin Park
                    UpdateRings(Plugin.save.ShenlinPark);
                    break;
                case 3:    // Avian Museum
                    UpdateRings(Plugin.save.AvianMuseum);
                    break;
                case 4:    // Airship Sigwada
                    UpdateRings(Plugin.save.AirshipSigwada);
                    break;
                case 5:    // Tiger Falls
                    UpdateRings(Plugin.save.TigerFalls);
                    break;
                case 6:    // Robot Graveyard
                    UpdateRings(Plugin.save.RobotGraveyard);
                    break;
                case 7:    // Shade Armory
                    UpdateRings(Plugin.save.ShadeArmory);
                    break;
                case 9:    // Phoenix Highway
                    UpdateRings(Plugin.save.PhoenixHighway);
                    break;
                case 10:    // Zao Land
                    UpdateRings(Plugin.save.ZaoLand);
                    break;
                case 11:    // Globe Opera Part 1
                    UpdateRings(Plugin.save.GlobeOpera1);
                    break;
                case 12:    // Globe Opera Part 2
                    UpdateRings(Plugin.save.GlobeOpera2);
                    break;
                case 14:    // Palace Courtyard
                    UpdateRings(Plugin.save.PalaceCourtyard);
                    break;
                case 15:    // Tidal Gate
                    UpdateRings(Plugin.save.TidalGate);
                    break;
                case 16:    // Zulon Jungle
                    UpdateRings(Plugin.save.ZulonJungle);
                    break;
                case 17:    // Nalao Lake
                    UpdateRings(Plugin.save.NalaoLake);
                    break;
                case 18:    // Sky Bridge
                    UpdateRings(Plugin.save.SkyBridge);
                    break;
                case 19:    // Lightning Tower
                    UpdateRings(Plugin.save.LightningTower);
                    break;
                case 20:    // Ancestral Forge
                    UpdateRings(Plugin.save.AncestralForge);
                    break;
                case 21:    // Magma Starscape
                    UpdateRings(Plugin.save.MagmaStarscape);
                    break;
                case 23:    // Gravity Bubble
                    UpdateRings(Plugin.save.GravityBubble);
                    break;
                case 24:    // Bakunawa Rush
                    UpdateRings(Plugin.save.BakunawaRush);
                    break;
                case 26:    // Clockwork Arboretum
                    UpdateRings(Plugin.save.ClockworkArboretum);
                    break;
                case 27:    // Inversion Dynamo
                    UpdateRings(Plugin.save.InversionDynamo);
                    break;
                case 28:    // Lunar Cannon
                    UpdateRings(Plugin.save.LunarCannon);
                    break;
                default:    // Stages without red rings
                    redRingHud.SetActive(false);
                    return;
            }
        }

        /// <summary>
        /// The two HarmonyPatch attributes attach this single postfix to both MenuClassic.Update
        /// and MenuWorldMap.State_Default, so the checks repeat every time those methods run. The
        /// unlock calls are made again on each pass while a condition holds.
        /// </summary>
        [HarmonyPostfix]
        [HarmonyPatch(typeof(MenuClassic), "Update")]
        [HarmonyPatch(typeof(MenuWorldMap), "State_Default")]
        static void UnlockAchievements()
        {
            // Each test needs all five flags true in every stage of the group, and All stops at
            // the first false entry.
            if (Plugin.save.DragonValley.All(x => x) && Plugin.save.ShenlinPark.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_prologue");
            if (Plugin.save.TigerFalls.All(x => x) && Plugin.save.RobotGraveyard.All(x => x) && Plugin.save.ShadeArmory.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_mysteryfrozennorth");
            if (Plugin.save.AvianMuseum.All(x => x) && Plugin.save.AirshipSigwada.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_skypiratepanic");
            if (Plugin.save.PhoenixHighway.All(x => x) && Plugin.save.ZaoLand.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_battlesphere");
            if (Plugin.save.GlobeOpera1.All(x => x) && Plugin.save.GlobeOpera2.All(x => x) && Plugin.save.PalaceCourtyard.All(x => x) && Plugin.save.TidalGate.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_globeopera");
            if (Plugin.save.SkyBridge.All(x => x) && Plugin.save.LightningTower.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_justiceskyparadise");
            if (Plugin.save.ZulonJungle.All(x => x) && Plugin.save.NalaoLake.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_robotwars");
            if (Plugin.save.AncestralForge.All(x => x) && Plugin.save.MagmaStarscape.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_echoesdragonwar");
            if (Plugin.save.GravityBubble.All(x => x) && Plugin.save.BakunawaRush.All(x => x) && Plugin.save.ClockworkArboretum.All(x => x) && Plugin.save.InversionDynamo.All(x => x) && Plugin.save.LunarCannon.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_bakunawa");
            // The final badge needs all 24 stage arrays complete, which is the union of every
            // group checked above.
            if (Plugin.save.DragonValley.All(x => x) && Plugin.save.ShenlinPark.All(x => x) && Plugin.save.TigerFalls.All(x => x)
                && Plugin.save.RobotGraveyard.All(x => x) && Plugin.save.ShadeArmory.All(x => x) && Plugin.save.AvianMuseum.All(x => x)
                && Plugin.save.AirshipSigwada.All(x => x) && Plugin.save.PhoenixHighway.All(x => x) && Plugin.save.ZaoLand.All(x => x)
                && Plugin.save.GlobeOpera1.All(x => x) && Plugin.save.GlobeOpera2.All(x => x) && Plugin.save.PalaceCourtyard.All(x => x)
                && Plugin.save.TidalGate.All(x => x) && Plugin.save.SkyBridge.All(x => x) && Plugin.save.LightningTower.All(x => x)
                && Plugin.save.ZulonJungle.All(x => x) && Plugin.save.NalaoLake.All(x => x) && Plugin.save.AncestralForge.All(x => x)
                && Plugin.save.MagmaStarscape.All(x => x) && Plugin.save.GravityBubble.All(x => x) && Plugin.save.BakunawaRush.All(x => x)
                && Plugin.save.ClockworkArboretum.All(x => x) && Plugin.save.InversionDynamo.All(x => x) && Plugin.save.LunarCannon.All(x => x))
                BadgeHandler.UnlockBadge("cyrolix.badge_redrings_all");
        }
    }
}
