// The example start: a console program that does the host's part, the mod loader's and the
// game's, on the stand-ins in stubs/, and no more. The game root is the current folder.
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Bootstrap;
using FP2Lib.Badge;
using Freedom_Planet_2_Red_Star_Rings;
using HarmonyLib;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// The objects of each scene that the plug-in looks up by name.
        /// </summary>
        static readonly Dictionary<string, string[]> sceneObjects = new Dictionary<string, string[]>
        {
            { "DragonValley", new[] { "DV Floating Platform (6)" } },
            { "GlobeOpera1", new[] { "GO_LanternPlatform (5)" } },
            { "TidalGate", new[] { "Crystal (213)" } },
            { "SkyBridge", new[] { "Crystal (255)", "Crystal (160)", "Crystal (159)" } },
            { "AncestralForge", new[] { "BoxPetals (1)" } },
            { "Bakunawa3", new[] { "BoxCrystalRing (15)" } },
        };

        public static FPPlayer player;

        /// <summary>
        /// Each argument is the GUID of a plug-in that the loader has loaded already. Then the
        /// commands are read from standard input, one a line.
        /// </summary>
        public static void Main(string[] args)
        {
            Load(args);
            string line;
            while ((line = Console.ReadLine()) != null) Run(line);
        }

        /// <summary>
        /// Loads the plug-in as the mod loader does: its Awake runs when it is added to an object.
        /// </summary>
        public static void Load(params string[] loadedPlugins)
        {
            foreach (string guid in loadedPlugins) Chainloader.PluginInfos[guid] = null;
            new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        }

        /// <summary>
        /// Runs one command: the game event that a patch of the plug-in hooks.
        /// </summary>
        public static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0])
            {
                case "stage":
                    FPStage.checkpointEnabled = false;
                    Stage(words[1]);
                    break;
                case "move":
                    player.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    do Engine.Frame();
                    while (UnityEngine.Object.FindObjectsOfType<Animator>().Length > 0);
                    break;
                case "checkpoint":
                    new GameObject("Checkpoint").AddComponent<FPCheckpoint>().Set_Checkpoint();
                    break;
                case "die":
                    Stage(SceneManager.GetActiveScene().name);
                    break;
                case "show":
                    foreach (GameObject obj in SceneManager.GetActiveScene().GetRootGameObjects()) Show(obj.transform, "");
                    break;
                case "finish":
                    new GameObject("Results Menu").AddComponent<FPResultsMenu>();
                    Engine.Frame();
                    break;
                case "save":
                    FPSaveManager.SaveToFile(int.Parse(words[1]));
                    break;
                case "load":
                    FPSaveManager.LoadFromFile(int.Parse(words[1]));
                    break;
                case "delete":
                    FPSaveManager.DeleteFile(int.Parse(words[1]));
                    break;
                case "classic":
                    SceneManager.LoadScene("MenuClassic");
                    MenuClassic classic = new GameObject("Classic Menu").AddComponent<MenuClassic>();
                    classic.stages = new[] { new MenuClassicTile { stageID = int.Parse(words[1]), hub = words.Contains("hub") } };
                    Engine.Frame();
                    break;
                case "map":
                    SceneManager.LoadScene("MenuWorldMap");
                    MenuWorldMap map = new GameObject("World Map").AddComponent<MenuWorldMap>();
                    FPMapLocation location = new FPMapLocation { type = (FPMapLocationType)Enum.Parse(typeof(FPMapLocationType), words[2]) };
                    location.pointers.stageID = int.Parse(words[1]);
                    location.requirements.self = int.Parse(words[3]);
                    Traverse.Create(map).Field("renderedMap").SetValue(new[] { new FPMap { locations = new[] { location } } });
                    Engine.Frame();
                    break;
                case "flag":
                    FPSaveManager.storyFlag[int.Parse(words[1])] = int.Parse(words[2]);
                    break;
                case "badges":
                    foreach (BadgeHandler.Badge badge in BadgeHandler.Badges.Values.Where(b => b.unlocked)) Console.WriteLine(badge.name);
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }

        /// <summary>
        /// The player enters the stage from its start, or from the checkpoint that is on: the
        /// scene's objects, then the stage, its HUD and the player, and one frame.
        /// </summary>
        static void Stage(string scene)
        {
            SceneManager.LoadScene(scene);
            if (sceneObjects.TryGetValue(scene, out string[] names))
            {
                foreach (string name in names)
                {
                    GameObject obj = new GameObject(name);
                    if (name.StartsWith("Crystal")) obj.AddComponent<ItemCrystal>();
                    if (name.StartsWith("Box")) obj.AddComponent<ItemBox>();
                }
            }
            new GameObject("Stage").AddComponent<FPStage>();
            new GameObject("Hud").AddComponent<FPHudMaster>();
            player = new GameObject("Player").AddComponent<FPPlayer>();
            player.hbTouch = new FPHitBox { enabled = true, left = -16, top = 32, right = 16, bottom = -32 };
            Engine.Frame();
        }

        /// <summary>
        /// Prints the object as the screen would show it, and its children indented under it.
        /// </summary>
        static void Show(Transform transform, string indent)
        {
            GameObject obj = transform.gameObject;
            string line = indent + obj.name + " " + transform.position + (obj.activeSelf ? " active" : " inactive");
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null) line += " alpha " + sprite.color.a + (sprite.enabled ? " drawn" : " hidden");
            FPHudDigit digit = obj.GetComponent<FPHudDigit>();
            if (digit != null) line += " digit " + digit.digitValue;
            ItemCrystal crystal = obj.GetComponent<ItemCrystal>();
            if (crystal != null) line += " " + crystal.activationMode;
            ItemBox box = obj.GetComponent<ItemBox>();
            if (box != null) line += " " + box.activationMode;
            Console.WriteLine(line);
            for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i), indent + "  ");
        }
    }
}
