/*
 * When FPStagePatcher marks the stage as having red rings, a Harmony postfix on FPHudMaster.Start
 * attaches a red ring counter from the plugin's asset bundle under the timer panel.
 */
using System;
using HarmonyLib;
using UnityEngine;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers
{
    class FPHudMasterPatcher
    {
        public static GameObject redRingHud;

        [HarmonyPatch(typeof(FPHudMaster), "Start"), HarmonyPostfix]
        static void Setup(ref GameObject ___timerPanel)
        {
            if (FPStagePatcher.stageHasRedRings)
            {
                redRingHud = UnityEngine.Object.Instantiate(Plugin.redRingAssetBundle.LoadAsset<GameObject>("Hud Red Rings"));
                redRingHud.transform.parent = ___timerPanel.transform;
                redRingHud.transform.localPosition = Vector3.zero;

                for (int i = 0; i < FPStagePatcher.obtainedRings.Length; i++)
                {
                    if (FPStagePatcher.obtainedRings[i])
                    {
                        // Child i shows ring i, so the prefab needs a child for each obtainedRings
                        // entry; held rings get digit 1.
                        redRingHud.transform.GetChild(i).GetComponent<FPHudDigit>().SetDigitValue(1);
                    }
                }
            }
        }
    }
}
