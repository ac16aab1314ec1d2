// Stand-in for the one HarmonyX call that the plug-in makes and Lib.Harmony lacks:
// Harmony.CreateAndPatchAll(Type), handed on to Lib.Harmony, which does the patching.
using System;
using System.Reflection;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony)
        {
            /// <summary>
            /// Each [HarmonyPatch(typeof(T), "Name")] on a method of the class is one target,
            /// patched with that method as its postfix.
            /// </summary>
            public static Harmony CreateAndPatchAll(Type type)
            {
                Harmony harmony = new Harmony(type.FullName);
                foreach (MethodInfo method in AccessTools.GetDeclaredMethods(type))
                    foreach (HarmonyPatch patch in method.GetCustomAttributes<HarmonyPatch>())
                        harmony.Patch(AccessTools.Method(patch.info.declaringType, patch.info.methodName), postfix: new HarmonyMethod(method));
                return harmony;
            }
        }
    }
}
