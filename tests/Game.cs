using System;
using System.IO;
using System.Linq;
using Example;
using FP2Lib.Badge;
using Freedom_Planet_2_Red_Star_Rings;
using Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts;
using HarmonyLib;
using UnityEngine;
using Xunit;

// The plug-in's state is static and its patches are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Game
    {
        static bool loaded;

        /// <summary>
        /// Loads the plug-in once for the whole run, from the placeholder bundle copied beside the
        /// tests, which is the game root; each test starts with an empty save and no badge unlocked.
        /// </summary>
        public static void Load()
        {
            Plugin.save = new RedRingSave();
            foreach (BadgeHandler.Badge badge in BadgeHandler.Badges.Values) badge.unlocked = false;
            if (loaded) return;
            loaded = true;
            Host.Load();
        }

        public static int[] Digits(GameObject hud) => Enumerable.Range(0, 5).Select(i => hud.transform.GetChild(i).GetComponent<FPHudDigit>().digitValue).ToArray();

        public static string[] Unlocked() => BadgeHandler.Badges.Values.Where(b => b.unlocked).Select(b => b.name).ToArray();

        public static float Alpha(int ring) => GameObject.Find("Red Star Ring " + ring).GetComponent<SpriteRenderer>().color.a;

        public static int Postfixes(Type type, string method) => Harmony.GetPatchInfo(AccessTools.Method(type, method))?.Postfixes.Count ?? 0;

        /// <summary>
        /// What the action prints to the console.
        /// </summary>
        public static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
