// Small working replacement for the FP2Lib mod library, which no registry serves: it keeps the
// registered badges and unlocks them, and gives the game's save folder.
using System.Collections.Generic;
using BepInEx;
using BepInEx.Logging;
using UnityEngine;

namespace FP2Lib.Badge
{
    public static class BadgeHandler
    {
        public class Badge
        {
            public string id, name, description;
            public Sprite sprite;
            public FPBadgeType type;
            public FPBadgeVisible visibility;
            public bool unlocked;
        }

        public static readonly Dictionary<string, Badge> Badges = new Dictionary<string, Badge>();
        static readonly ManualLogSource log = new ManualLogSource("FP2Lib");

        public static void RegisterBadge(string uid, string name, string description, Sprite sprite, FPBadgeType type = FPBadgeType.STANDARD, FPBadgeVisible visibility = FPBadgeVisible.ALWAYS)
        {
            Badges[uid] = new Badge { id = uid, name = name, description = description, sprite = sprite, type = type, visibility = visibility };
        }

        /// <summary>
        /// Unlocks a registered badge once; a badge already unlocked stays as it is.
        /// </summary>
        public static void UnlockBadge(string uid)
        {
            if (!Badges.TryGetValue(uid, out Badge badge) || badge.unlocked) return;
            badge.unlocked = true;
            log.LogInfo("Badge unlocked: " + badge.name);
        }
    }
}

namespace FP2Lib.Tools
{
    public static class GameInfo
    {
        /// <summary>
        /// The game's save folder, under the game root.
        /// </summary>
        public static string getProfilePath() => Paths.GameRootPath + @"\Saves";
    }
}
