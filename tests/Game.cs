using System;
using System.IO;
using Example;
using HarmonyLib;
using Xunit;

// The plug-in's state is static and its patches are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Loads the plug-in once for the whole run, from the placeholder bundle copied beside the
    /// tests, which is the game root.
    /// </summary>
    static class Game
    {
        static bool loaded;

        public static void Load()
        {
            if (loaded) return;
            loaded = true;
            Host.Load();
        }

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
