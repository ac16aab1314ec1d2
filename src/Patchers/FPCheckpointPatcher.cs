/*
 * A Harmony postfix on FPCheckpoint.Set_Checkpoint copies the five red ring flags from
 * FPStagePatcher.obtainedRings into the shared checkpointRings array.
 */
using HarmonyLib;

namespace Freedom_Planet_2_Red_Star_Rings.Patchers
{
    class FPCheckpointPatcher
    {
        // Static Fields
        public static bool[] checkpointRings = new bool[5];

        [HarmonyPatch(typeof(FPCheckpoint), "Set_Checkpoint"), HarmonyPostfix]
        static void SaveAtCheckpoint()
        {
            // Copies values one by one, so checkpointRings keeps its own array and later changes
            // to obtainedRings do not reach it.
            checkpointRings[0] = FPStagePatcher.obtainedRings[0];
            checkpointRings[1] = FPStagePatcher.obtainedRings[1];
            checkpointRings[2] = FPStagePatcher.obtainedRings[2];
            checkpointRings[3] = FPStagePatcher.obtainedRings[3];
            checkpointRings[4] = FPStagePatcher.obtainedRings[4];
        }
    }
}
