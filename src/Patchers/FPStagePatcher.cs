/*
 * Adds five collectible red star rings to each recognized stage whenever a stage starts, by
 * running after the game's stage start routine. AddRedRings first resets the per-stage state and
 * decides which rings already count as obtained, either clearing everything or restoring the flags
 * saved at the last checkpoint. It then picks a hard-coded set of positions by scene name and
 * calls CreateRedRing once per slot. CreateRedRing reads obtainedRings, so the restore step must
 * run before any ring is created. The static fields are shared with FPCheckpointPatcher and with
 * code that reads ring state.
 */
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers
{
    /// <summary>
    /// Holds only static state and static patch methods, so the ring state persists across scene
    /// loads for the whole session.
    /// </summary>
    internal class FPStagePatcher
    {
        /// <summary>
        /// Set to true at the start of every stage and cleared only in the switch's default branch,
        /// so it is true exactly for scenes that have a ring layout below.
        /// </summary>
        public static bool stageHasRedRings = false;
        /// <summary>
        /// One flag per ring slot, indexed 0 to 4. A slot is true if the ring was collected in the
        /// save data or earlier in this attempt; it is rebuilt on every stage start.
        /// </summary>
        public static bool[] obtainedRings = new bool[5];
        /// <summary>
        /// Reset to zero on every stage start, whether or not a checkpoint is active.
        /// </summary>
        public static int acquiredRingsInLife = 0;
        /// <summary>
        /// Filled by CreateRedRing at the slot matching each ring's index. Slots stay null in
        /// scenes that have no layout.
        /// </summary>
        public static GameObject[] redRingObjects = new GameObject[5];

        /// <summary>
        /// A postfix runs after FPStage.Start has finished, so the scene's own objects, such as the
        /// platforms and crystals found by name below, already exist.
        /// </summary>
        [HarmonyPostfix]
        [HarmonyPatch(typeof(FPStage), "Start")]
        static void AddRedRings()
        {
            // Set before the switch so every listed case keeps it true, and only the default case
            // needs to change it.
            stageHasRedRings = true;
            acquiredRingsInLife = 0;
            // A new array is allocated so that objects from the previous scene, which Unity has
            // destroyed on scene change, are not left in the slots.
            redRingObjects = new GameObject[5];

            // Without an active checkpoint this is a fresh attempt, so both the live flags and the
            // checkpoint copy are cleared to all false.
            if (!FPStage.checkpointEnabled)
            {
                obtainedRings = new bool[5];
                FPCheckpointPatcher.checkpointRings = new bool[5];
            }
            else
            {
                // On a checkpoint restart, the flags saved at the checkpoint are copied element by
                // element. This keeps obtainedRings a separate array from checkpointRings, so
                // later collections do not change the checkpoint copy until it is saved again.
                obtainedRings[0] = FPCheckpointPatcher.checkpointRings[0];
                obtainedRings[1] = FPCheckpointPatcher.checkpointRings[1];
                obtainedRings[2] = FPCheckpointPatcher.checkpointRings[2];
                obtainedRings[3] = FPCheckpointPatcher.checkpointRings[3];
                obtainedRings[4] = FPCheckpointPatcher.checkpointRings[4];
            }

            // The active scene name selects the layout. Each case passes slot indices 0 to 4
            // together with that stage's save array. The save field need not match the scene name;
            // for example, "Bakunawa2" uses ClockworkArboretum.
            switch (SceneManager.GetActiveScene().name)
            {
                //Dragon Valley - 5
                case "DragonValley":
                    CreateRedRing(new Vector3(9808f, -1224f, 0), 0, Plugin.save.DragonValley);
                    GameObject dvRedRing = CreateRedRing(new Vector3(19928f, -1792f, 0), 1, Plugin.save.DragonValley);
                    // The ring is parented after it is placed. Assigning Transform.parent keeps
                    // the world position, so the ring stays at the coordinates given and then
                    // moves with the platform.
                    dvRedRing.transform.parent = GameObject.Find("DV Floating Platform (6)").transform;
                    CreateRedRing(new Vector3(28568f, -744f, 0), 2, Plugin.save.DragonValley);
                    CreateRedRing(new Vector3(35636f, -1976f, 0), 3, Plugin.save.DragonValley);
                    CreateRedRing(new Vector3(58432f, -2496f, 0), 4, Plugin.save.DragonValley);
                    break;
                //Shenlin Park - 5
                case "ShenlinPark":
                    CreateRedRing(new Vector3(1160f, -1312f, 0), 0, Plugin.save.ShenlinPark);
                    CreateRedRing(new Vector3(8736f, -168f, 0), 1, Plugin.save.ShenlinPark);
                    CreateRedRing(new Vector3(21920f, -528f, 0), 2, Plugin.save.ShenlinPark);
                    CreateRedRing(new Vector3(41040f, -344f, 0), 3, Plugin.save.ShenlinPark);
                    CreateRedRing(new Vector3(58608f, -248f, 0), 4, Plugin.save.ShenlinPark);
                    break;
                //Avian Museum - 5
                case "AvianMuseum":
                    CreateRedRing(new Vector3(4760f, -288f, 0), 0, Plugin.save.AvianMuseum);
                    CreateRedRing(new Vector3(12924f, -1456f, 0), 1, Plugin.save.AvianMuseum);
                    CreateRedRing(new Vector3(17024f, -1496f, 0), 2, Plugin.save.AvianMuseum);
                    CreateRedRing(new Vector3(25664f, -712f, 0), 3, Plugin.save.AvianMuseum);
                    CreateRedRing(new Vector3(36846f, -1560f, 0), 4, Plugin.save.AvianMuseum);
                    break;
                //Airship Sigwada - 5
                case "AirshipSigwada":
                    CreateRedRing(new Vector3(21144f, -5136f, 0), 0, Plugin.save.AirshipSigwada);
                    CreateRedRing(new Vector3(35944f, -4480f, 0), 1, Plugin.save.AirshipSigwada);
                    CreateRedRing(new Vector3(58304f, -2544f, 0), 2, Plugin.save.AirshipSigwada);
                    CreateRedRing(new Vector3(64616f, -2912f, 0), 3, Plugin.save.AirshipSigwada);
                    CreateRedRing(new Vector3(70876f, -1912f, 0), 4, Plugin.save.AirshipSigwada);
                    break;
                //Tiger Falls - 5
                case "TigerFalls":
                    CreateRedRing(new Vector3(3688f, -3824f, 0), 0, Plugin.save.TigerFalls);
                    CreateRedRing(new Vector3(9432f, -528f, 0), 1, Plugin.save.TigerFalls);
                    CreateRedRing(new Vector3(16168f, -1616f, 0), 2, Plugin.save.TigerFalls);
                    CreateRedRing(new Vector3(24368f, -3960f, 0), 3, Plugin.save.TigerFalls);
                    CreateRedRing(new Vector3(29736f, -872f, 0), 4, Plugin.save.TigerFalls);
                    break;
                //Robot Graveyard - 5
                case "RobotGraveyard":
                    CreateRedRing(new Vector3(3552f, -5344f, 0), 0, Plugin.save.RobotGraveyard);
                    CreateRedRing(new Vector3(8456f, -3544f, 0), 1, Plugin.save.RobotGraveyard);
                    CreateRedRing(new Vector3(14728f, -3080f, 0), 2, Plugin.save.RobotGraveyard);
                    CreateRedRing(new Vector3(24928f, -2768f, 0), 3, Plugin.save.RobotGraveyard);
                    CreateRedRing(new Vector3(35960f, -5104f, 0), 4, Plugin.save.RobotGraveyard);
                    break;
                //Shade Armory - 5
                case "ShadeArmory":
                    CreateRedRing(new Vector3(4536f, -1192f, 0), 0, Plugin.save.ShadeArmory);
                    CreateRedRing(new Vector3(5968f, -5360f, 0), 1, Plugin.save.ShadeArmory);
                    CreateRedRing(new Vector3(9968f, -3520f, 0), 2, Plugin.save.ShadeArmory);
                    CreateRedRing(new Vector3(19424f, -6040f, 0), 3, Plugin.save.ShadeArmory);
                    CreateRedRing(new Vector3(22688f, -1040f, 0), 4, Plugin.save.ShadeArmory);
                    break;
                //Phoenix Highway - 5
                case "PhoenixHighway":
                    CreateRedRing(new Vector3(9840f, -96f, 0), 0, Plugin.save.PhoenixHighway);
                    CreateRedRing(new Vector3(14600f, -224f, 0), 1, Plugin.save.PhoenixHighway);
                    CreateRedRing(new Vector3(22816f, -1584f, 0), 2, Plugin.save.PhoenixHighway);
                    CreateRedRing(new Vector3(38924f, -300f, 0), 3, Plugin.save.PhoenixHighway);
                    CreateRedRing(new Vector3(62352f, -352f, 0), 4, Plugin.save.PhoenixHighway);
                    break;
                //Zao Land - 5
                case "ZaoLand":
                    CreateRedRing(new Vector3(2624f, -96f, 0), 0, Plugin.save.ZaoLand);
                    CreateRedRing(new Vector3(8768f, -592f, 0), 1, Plugin.save.ZaoLand);
                    // Raising sortingOrder to 2 draws this ring above sprites that share its
                    // sorting layer but have a lower order.
                    CreateRedRing(new Vector3(19168f, -832f, 0), 2, Plugin.save.ZaoLand).GetComponent<SpriteRenderer>().sortingOrder = 2;
                    CreateRedRing(new Vector3(29632f, -968f, 0), 3, Plugin.save.ZaoLand);
                    CreateRedRing(new Vector3(36744f, -736f, 0), 4, Plugin.save.ZaoLand).GetComponent<SpriteRenderer>().sortingOrder = 2;
                    break;
                //Globe Opera 1 - 5
                case "GlobeOpera1":
                    GameObject go1Lantern = CreateRedRing(new Vector3(4392f, -1224f, 0), 0, Plugin.save.GlobeOpera1);
                    // As in Dragon Valley, the ring is attached to a moving object after creation,
                    // so it keeps its world position and then follows the lantern platform.
                    go1Lantern.transform.parent = GameObject.Find("GO_LanternPlatform (5)").transform;
                    CreateRedRing(new Vector3(8304f, -1832f, 0), 1, Plugin.save.GlobeOpera1);
                    CreateRedRing(new Vector3(17608f, -624f, 0), 2, Plugin.save.GlobeOpera1);
                    CreateRedRing(new Vector3(27280f, -1628f, 0), 3, Plugin.save.GlobeOpera1);
                    CreateRedRing(new Vector3(38264f, -120f, 0), 4, Plugin.save.GlobeOpera1);
                    break;
                //Globe Opera 2 - 5
                case "GlobeOpera2":
                    CreateRedRing(new Vector3(5768f, -704f, 0), 0, Plugin.save.GlobeOpera2);
                    CreateRedRing(new Vector3(37192f, -3088f, 0), 1, Plugin.save.GlobeOpera2);
                    CreateRedRing(new Vector3(54884f, -2446f, 0), 2, Plugin.save.GlobeOpera2);
                    CreateRedRing(new Vector3(62536f, -1232f, 0), 3, Plugin.save.GlobeOpera2);
                    CreateRedRing(new Vector3(72192f, -2668f, 0), 4, Plugin.save.GlobeOpera2);
                    break;
                //Palace Courtyard - 5
                case "PalaceCourtyard":
                    CreateRedRing(new Vector3(2048f, -1288f, 0), 0, Plugin.save.PalaceCourtyard);
                    CreateRedRing(new Vector3(4784f, -1136f, 0), 1, Plugin.save.PalaceCourtyard);
                    CreateRedRing(new Vector3(6432f, -32f, 0), 2, Plugin.save.PalaceCourtyard);
                    CreateRedRing(new Vector3(11336f, -1144f, 0), 3, Plugin.save.PalaceCourtyard);
                    // Slot numbers are not ordered by position. Slot 4 here sits at x = 3000, left
                    // of slot 1 at x = 4784, so the index only identifies the slot in the save and
                    // flag arrays.
                    CreateRedRing(new Vector3(3000f, -3496f, 0), 4, Plugin.save.PalaceCourtyard);
                    break;
                //Tidal Gate - 5
                case "TidalGate":
                    CreateRedRing(new Vector3(14080f, -1208f, 0), 0, Plugin.save.TidalGate);
                    // Raises this ring's sortingOrder to 2, the same way as the Zao Land rings.
                    CreateRedRing(new Vector3(28528f, -1680f, 0), 1, Plugin.save.TidalGate).GetComponent<SpriteRenderer>().sortingOrder = 2;
                    CreateRedRing(new Vector3(39200f, -2288f, 0), 2, Plugin.save.TidalGate);
                    // Changes the activation mode of one existing crystal in the scene. It does
                    // not touch any ring state, so its place among the ring calls does not matter.
                    GameObject.Find("Crystal (213)").GetComponent<ItemCrystal>().activationMode = FPActivationMode.EnemyRange;
                    CreateRedRing(new Vector3(47880f, -1808f, 0), 3, Plugin.save.TidalGate);
                    CreateRedRing(new Vector3(57408f, -752f, 0), 4, Plugin.save.TidalGate);
                    break;
                //Zulon Jungle - 5
                case "ZulonJungle":
                    CreateRedRing(new Vector3(56f, -1184f, 0), 0, Plugin.save.ZulonJungle);
                    CreateRedRing(new Vector3(7920f, -1744f, 0), 1, Plugin.save.ZulonJungle);
                    CreateRedRing(new Vector3(17424f, -216f, 0), 2, Plugin.save.ZulonJungle);
                    CreateRedRing(new Vector3(24408f, -760f, 0), 3, Plugin.save.ZulonJungle);
                    CreateRedRing(new Vector3(43448f, -912f, 0), 4, Plugin.save.ZulonJungle);
                    break;
                //Nalao Lake - 5
                case "NalaoLake":
                    CreateRedRing(new Vector3(9488f, -400f, 0), 0, Plugin.save.NalaoLake);
                    CreateRedRing(new Vector3(9528f, -2652f, 0), 1, Plugin.save.NalaoLake);
                    CreateRedRing(new Vector3(13664f, -400f, 0), 2, Plugin.save.NalaoLake);
                    CreateRedRing(new Vector3(23784f, -300f, 0), 3, Plugin.save.NalaoLake);
                    CreateRedRing(new Vector3(26928f, -3136f, 0), 4, Plugin.save.NalaoLake);
                    break;
                //Sky Bridge - 5
                case "SkyBridge":
                    CreateRedRing(new Vector3(7608f, -8456f, 0), 0, Plugin.save.SkyBridge);
                    // Another activation-mode change on a scene crystal, independent of the ring
                    // slots created around it.
                    GameObject.Find("Crystal (255)").GetComponent<ItemCrystal>().activationMode = FPActivationMode.EnemyRange;
                    CreateRedRing(new Vector3(10848f, -4904f, 0), 1, Plugin.save.SkyBridge);
                    // Sky Bridge slots also run against the stage's x order; slot 2 at x = 5976
                    // lies left of slot 1 at x = 10848.
                    CreateRedRing(new Vector3(5976f, -5232f, 0), 2, Plugin.save.SkyBridge);
                    CreateRedRing(new Vector3(1896f, -6808f, 0), 3, Plugin.save.SkyBridge);
                    CreateRedRing(new Vector3(4968f, -2688f, 0), 4, Plugin.save.SkyBridge);
                    // Two more crystals in this scene get the same activation mode change after
                    // all five rings have been created.
                    GameObject.Find("Crystal (160)").GetComponent<ItemCrystal>().activationMode = FPActivationMode.EnemyRange;
                    GameObject.Find("Crystal (159)").GetComponent<ItemCrystal>().activationMode = FPActivationMode.EnemyRange;
                    break;
                //Lightning Tower - 5
                case "LightningTower":
                    CreateRedRing(new Vector3(1240f, -23448f, 0), 0, Plugin.save.LightningTower);
                    CreateRedRing(new Vector3(320f, -21464f, 0), 1, Plugin.save.LightningTower);
                    CreateRedRing(new Vector3(1472f, -19256f, 0), 2, Plugin.save.LightningTower);
                    CreateRedRing(new Vector3(1280f, -14272f, 0), 3, Plugin.save.LightningTower);
                    CreateRedRing(new Vector3(1472f, -8320f, 0), 4, Plugin.save.LightningTower);
                    break;
                //Ancestral Forge - 5
                case "AncestralForge":
                    CreateRedRing(new Vector3(4872f, -36168f, 0), 0, Plugin.save.AncestralForge);
                    CreateRedRing(new Vector3(24568f, -27296f, 0), 1, Plugin.save.AncestralForge);
                    CreateRedRing(new Vector3(1632f, -58344f, 0), 2, Plugin.save.AncestralForge);
                    CreateRedRing(new Vector3(20144f, -44040f, 0), 3, Plugin.save.AncestralForge);
                    // Same kind of activation-mode change, but applied to an item box rather than
                    // a crystal.
                    GameObject.Find("BoxPetals (1)").GetComponent<ItemBox>().activationMode = FPActivationMode.EnemyRange;
                    CreateRedRing(new Vector3(39928f, -36912f, 0), 4, Plugin.save.AncestralForge);
                    break;
                //Magma Starscape - 5
                case "MagmaStarscape":
                    CreateRedRing(new Vector3(10576f, -20656f, 0), 0, Plugin.save.MagmaStarscape);
                    CreateRedRing(new Vector3(14576f, -15728f, 0), 1, Plugin.save.MagmaStarscape);
                    CreateRedRing(new Vector3(20100f, -13128f, 0), 2, Plugin.save.MagmaStarscape);
                    CreateRedRing(new Vector3(31848f, -11216f, 0), 3, Plugin.save.MagmaStarscape);
                    CreateRedRing(new Vector3(47856f, -7568f, 0), 4, Plugin.save.MagmaStarscape);
                    break;
                //Gravity Bubble - 5
                case "GravityBubble":
                    CreateRedRing(new Vector3(4888f, -2000f, 0), 0, Plugin.save.GravityBubble);
                    CreateRedRing(new Vector3(13488f, -5192f, 0), 1, Plugin.save.GravityBubble);
                    CreateRedRing(new Vector3(34472f, -7752f, 0), 2, Plugin.save.GravityBubble);
                    CreateRedRing(new Vector3(39536f, -6840f, 0), 3, Plugin.save.GravityBubble);
                    CreateRedRing(new Vector3(60160f, -1568f, 0), 4, Plugin.save.GravityBubble);
                    break;
                //Bakunawa 1 - 5
                case "Bakunawa1":
                    CreateRedRing(new Vector3(16480f, -1312f, 0), 0, Plugin.save.BakunawaRush);
                    CreateRedRing(new Vector3(43560f, -1104f, 0), 1, Plugin.save.BakunawaRush);
                    CreateRedRing(new Vector3(52144f, -1568f, 0), 2, Plugin.save.BakunawaRush);
                    CreateRedRing(new Vector3(64463f, -2629f, 0), 3, Plugin.save.BakunawaRush);
                    CreateRedRing(new Vector3(73184f, -2288f, 0), 4, Plugin.save.BakunawaRush);
                    break;
                //Bakunawa 2 - 5
                case "Bakunawa2":
                    CreateRedRing(new Vector3(19424f, -19088f, 0), 0, Plugin.save.ClockworkArboretum);
                    CreateRedRing(new Vector3(27848f, -18328f, 0), 1, Plugin.save.ClockworkArboretum);
                    CreateRedRing(new Vector3(22032f, -14984f, 0), 2, Plugin.save.ClockworkArboretum);
                    CreateRedRing(new Vector3(29072f, -16120f, 0), 3, Plugin.save.ClockworkArboretum);
                    CreateRedRing(new Vector3(27056f, -11152f, 0), 4, Plugin.save.ClockworkArboretum);
                    break;
                //Bakunawa 3 - 5
                case "Bakunawa3":
                    CreateRedRing(new Vector3(16408f, -2640f, 0), 0, Plugin.save.InversionDynamo);
                    CreateRedRing(new Vector3(44400f, -6272f, 0), 1, Plugin.save.InversionDynamo);
                    CreateRedRing(new Vector3(46512f, -1752f, 0), 2, Plugin.save.InversionDynamo);
                    CreateRedRing(new Vector3(53504f, -584f, 0), 3, Plugin.save.InversionDynamo);
                    CreateRedRing(new Vector3(74584f, -3192f, 0), 4, Plugin.save.InversionDynamo);
                    // Sets the activation mode on an item box after this scene's rings have been
                    // created.
                    GameObject.Find("BoxCrystalRing (15)").GetComponent<ItemBox>().activationMode = FPActivationMode.EnemyRange;
                    break;
                //Bakunawa 4 - 5
                case "Bakunawa4":
                    CreateRedRing(new Vector3(2512f, -5184f, 0), 0, Plugin.save.LunarCannon);
                    CreateRedRing(new Vector3(15248f, -2236f, 0), 1, Plugin.save.LunarCannon);
                    CreateRedRing(new Vector3(18424f, -1864f, 0), 2, Plugin.save.LunarCannon);
                    CreateRedRing(new Vector3(26336f, -2728f, 0), 3, Plugin.save.LunarCannon);
                    CreateRedRing(new Vector3(33176f, -2800f, 0), 4, Plugin.save.LunarCannon);
                    break;
                // Scenes with no layout create no rings, leaving every redRingObjects slot null.
                // obtainedRings has still been reset or restored above.
                default:
                    stageHasRedRings = false;
                    break;
            }
        }

        /// <summary>
        /// Creates one ring instance and registers it in slot index. Index must be 0 to 4, because
        /// obtainedRings and redRingObjects both have five elements. saveArray must also have more
        /// than index elements.
        /// </summary>
        static GameObject CreateRedRing(Vector3 position, int index, bool[] saveArray)
        {
            // A fresh instance of the bundled prefab is created on every call, so each slot gets
            // its own object.
            GameObject redRing = Object.Instantiate(Plugin.redRingAssetBundle.LoadAsset<GameObject>("Red Star Ring"));
            // The displayed name is one-based; index 2 gives "Red Star Ring 3".
            redRing.name = string.Format("Red Star Ring {0}", index + 1);
            redRing.transform.position = position;
            // The added component records the slot index, so the ring object can be matched back
            // to its entries in the flag arrays.
            redRing.AddComponent<RedStarRing>().redRingIndex = index;
            // A ring counts as obtained if the save data has it or this attempt already collected
            // it. Setting the live flag makes save-collected rings count as obtained for the
            // current attempt as well.
            if (saveArray[index] || obtainedRings[index])
            {
                obtainedRings[index] = true;
                // Keeps full RGB but sets alpha to 0.5, so an obtained ring is drawn half
                // transparent instead of being removed.
                redRing.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            }
            // Logs the one-based ring number and the world position at debug level, which helps
            // check a ring's placement.
            Plugin.consoleLog.LogDebug(string.Format("Red Star Ring {0} created at {1}", index + 1, position));
            // A second call with the same index would overwrite the stored reference. Each case
            // above uses every index exactly once.
            redRingObjects[index] = redRing;
            // The instance is returned so callers can parent it or change its sorting order after
            // creation.
            return redRing;
        }
    }
}
