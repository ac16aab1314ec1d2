/*
 * Keeps a red ring JSON file per save slot in the game's profile folder, named {f}_redrings.json
 * from the slot number f, by hooking FPSaveManager's load, save and delete methods.
 */
using FP2Lib.Tools;
using Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts;
using HarmonyLib;
using Newtonsoft.Json;
using System.IO;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers
{
    class FPSaveManagerPatcher
    {
        [HarmonyPatch(typeof(FPSaveManager), "LoadFromFile"), HarmonyPostfix]
        static void LoadSave(ref int f)
        {
            if (File.Exists(string.Format("{0}\\{1}_redrings.json", GameInfo.getProfilePath(), f)))
            {
                Plugin.save = JsonConvert.DeserializeObject<RedRingSave>(File.ReadAllText(string.Format("{0}\\{1}_redrings.json", GameInfo.getProfilePath(), f)));
            }
            else
            {
                // A slot without a file starts from an empty RedRingSave instead of keeping the
                // previous slot's data.
                Plugin.save = new RedRingSave();
            }
        }

        [HarmonyPatch(typeof(FPSaveManager), "SaveToFile"), HarmonyPostfix]
        static void Save(ref int f)
        {
            File.WriteAllText(string.Format("{0}\\{1}_redrings.json", GameInfo.getProfilePath(), f), JsonConvert.SerializeObject(Plugin.save, Formatting.Indented));
        }

        [HarmonyPatch(typeof(FPSaveManager), "DeleteFile"), HarmonyPostfix]
        static void DeleteSave(ref int f)
        {
            // Reset even when no file exists, so the deleted slot's data does not linger in
            // memory.
            Plugin.save = new RedRingSave();

            if (File.Exists(string.Format("{0}\\{1}_redrings.json", GameInfo.getProfilePath(), f)))
            {
                File.Delete(string.Format("{0}\\{1}_redrings.json", GameInfo.getProfilePath(), f));
            }
        }
    }
}
