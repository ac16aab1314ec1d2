// The example start: a console program that does the host's part, the mod loader's and the
// game's, on the stand-ins in stubs/, and no more. The game root is the current folder.
using System;
using BepInEx.Bootstrap;
using Freedom_Planet_2_Red_Star_Rings;
using UnityEngine;

namespace Example
{
    public static class Host
    {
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
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
    }
}
