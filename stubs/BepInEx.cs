// Stand-in for the BepInEx mod loader (a host that is not here): the plug-in base class with its
// logger, the plug-in attributes, the list of loaded plug-ins and the game's root folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID, Name, Version;

        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        /// <summary>
        /// Named after the plug-in's BepInPlugin name.
        /// </summary>
        protected ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            Logger = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        }
    }

    public static class Paths
    {
        /// <summary>
        /// The game's root folder: the current folder when the host starts.
        /// </summary>
        public static string GameRootPath { get; set; } = Directory.GetCurrentDirectory();
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>
        /// The plug-ins loaded so far, by GUID.
        /// </summary>
        public static Dictionary<string, object> PluginInfos = new Dictionary<string, object>();
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// Prints every level, debug included, to the console.
    /// </summary>
    public class ManualLogSource
    {
        public string SourceName;

        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public void LogError(object data) => Log("Error", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogDebug(object data) => Log("Debug", data);

        void Log(string level, object data) => Console.WriteLine("[{0,-7}:{1,15}] {2}", level, SourceName, data);
    }
}
