/*
 * Sets up the mod when BepInEx calls Awake. It stops early if a plugin with a listed ID is loaded
 * or the redrings.assets bundle is missing from mod_overrides. Otherwise it loads the bundle,
 * registers eleven badges with FP2Lib using sprites from it, and applies each Harmony patch class.
 * The static fields are shared with the patchers: the bundle supplies the HUD prefab and save
 * holds the ring data.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Logging;
using FP2Lib.Badge;
using Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts;
using Freedom_Planet_2_Red_Star_Rings.Patchers;
using HarmonyLib;
using System.IO;
using UnityEngine;

namespace Freedom_Planet_2_Red_Star_Rings
{
    /// <summary>
    /// As a hard dependency, FP2Lib is loaded first and this plugin is skipped without it, since
    /// BadgeHandler comes from that library.
    /// </summary>
    [BepInPlugin("CYROLIX_FP2_RedRings", "Red Star Rings", "1.0.1")]
    [BepInDependency("000.kuborro.libraries.fp2.fp2lib", BepInDependency.DependencyFlags.HardDependency)]
    public class Plugin : BaseUnityPlugin
    {
        // Static Fields
        public static AssetBundle redRingAssetBundle;
        /// <summary>
        /// Starts as an empty RedRingSave so patch code has an object before any slot is loaded;
        /// FPSaveManagerPatcher later replaces it.
        /// </summary>
        public static RedRingSave save = new RedRingSave();
        public static ManualLogSource consoleLog;

        void Awake()
        {
            consoleLog = base.Logger;

            // Check for Archipelago.
            if (Chainloader.PluginInfos.ContainsKey("CYROLIX_FP2_Archipelago"))
            {
                // Returning here leaves every patch unapplied, so the game runs without red ring
                // behaviour and redRingAssetBundle stays null.
                consoleLog.LogError("Detected the Archipelago mod. The Red Star Ring system will be disabled to avoid interfering with it!");
                return;
            }

            // Load AssetBundle
            if (!File.Exists(Paths.GameRootPath + @"\mod_overrides\redrings.assets"))
            {
                consoleLog.LogError("Failed to find the rings.assets file! Please ensure it is correctly located in '" + Paths.GameRootPath + @"\mod_overrides" + "'.");
                // Stops before any badge or patch is set up, because both the badge sprites and
                // the HUD prefab come from this bundle.
                return;
            }
            redRingAssetBundle = AssetBundle.LoadFromFile(Paths.GameRootPath + @"\mod_overrides\redrings.assets");
            // Logs each asset name at debug level, listing the names that LoadAsset calls must
            // match, such as "Hud Red Rings".
            foreach (string assetName in redRingAssetBundle.GetAllAssetNames()) consoleLog.LogDebug(assetName);

            // Register Badges
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_prologue",      "Red Ring Hunter 1", "Collect all the Red Star Rings in the prologue.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver1"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            // Like the badge above, these are challenge badges with FPBadgeVisible.LOCKED, one per
            // episode, each with its own sprite.
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_mysteryfrozennorth", "Red Ring Hunter 2", "Collect all the Red Star Rings in Mystery of the Frozen North.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver2"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_skypiratepanic", "Red Ring Hunter 3", "Collect all the Red Star Rings in Sky Pirate Panic.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver3"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_battlesphere",  "Red Ring Hunter 4", "Collect all the Red Star Rings in Enter the Battlesphere.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver4"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_globeopera",    "Red Ring Hunter 5", "Collect all the Red Star Rings in Siege on Globe Opera.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver5"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_justiceskyparadise",   "Red Ring Hunter 6", "Collect all the Red Star Rings in Justice in the Sky Paradise.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver6"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_robotwars",     "Red Ring Hunter 7", "Collect all the Red Star Rings in Robot Wars! Snake VS Tarsier.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver7"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_echoesdragonwar", "Red Ring Hunter 8", "Collect all the Red Star Rings in Echoes of the Dragon War.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver8"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_bakunawa",      "Red Ring Hunter 9", "Collect all the Red Star Rings in Bakunawa.", redRingAssetBundle.LoadAsset<Sprite>("badge_silver9"), FPBadgeType.CHALLENGE, FPBadgeVisible.LOCKED);

            // These two pass no type or visibility and take BadgeHandler's defaults; the fiveinone
            // ID is the one FPResultsMenuPatcher unlocks.
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_all", "Ultimate Red Ring Hunter", "Collect every Red Star Ring.", redRingAssetBundle.LoadAsset<Sprite>("badge_gold"));
            BadgeHandler.RegisterBadge("cyrolix.badge_redrings_fiveinone", "Red Ring Perfectionist", "Collect every Red Star Ring in a stage in one life.", redRingAssetBundle.LoadAsset<Sprite>("badge_fiveinone"));

            // Patch
            Harmony.CreateAndPatchAll(typeof(FPCheckpointPatcher));
            // Each call applies the Harmony attributes of one class, after badge registration, so
            // the fiveinone ID exists before the results postfix can unlock it.
            Harmony.CreateAndPatchAll(typeof(FPHudMasterPatcher));
            Harmony.CreateAndPatchAll(typeof(FPResultsMenuPatcher));
            Harmony.CreateAndPatchAll(typeof(FPSaveManagerPatcher));
            Harmony.CreateAndPatchAll(typeof(FPStagePatcher));
            Harmony.CreateAndPatchAll(typeof(MenuPatcher));
        }
    }
}
