/*
 * Holds the collected flags for the red rings, with one bool array per stage. Each array has five
 * slots, so a stage tracks five rings by index 0 to 4. The menu code reads these arrays to set the
 * HUD digits and to decide which badges to unlock.
 */
namespace Freedom_Planet_2_Red_Star_Rings.CustomObjectScripts
{
    /// <summary>
    /// Every field starts as five false entries, so a new instance reports no rings collected in
    /// any stage.
    /// </summary>
    public class RedRingSave
    {
        public bool[] DragonValley = new bool[5];
        public bool[] ShenlinPark = new bool[5];
        public bool[] AvianMuseum = new bool[5];
        public bool[] AirshipSigwada = new bool[5];
        public bool[] TigerFalls = new bool[5];
        public bool[] RobotGraveyard = new bool[5];
        public bool[] ShadeArmory = new bool[5];
        public bool[] PhoenixHighway = new bool[5];
        public bool[] ZaoLand = new bool[5];
        public bool[] GlobeOpera1 = new bool[5];
        public bool[] GlobeOpera2 = new bool[5];
        public bool[] PalaceCourtyard = new bool[5];
        public bool[] TidalGate = new bool[5];
        public bool[] ZulonJungle = new bool[5];
        public bool[] NalaoLake = new bool[5];
        public bool[] SkyBridge = new bool[5];
        public bool[] LightningTower = new bool[5];
        public bool[] AncestralForge = new bool[5];
        public bool[] MagmaStarscape = new bool[5];
        public bool[] GravityBubble = new bool[5];
        public bool[] BakunawaRush = new bool[5];
        public bool[] ClockworkArboretum = new bool[5];
        public bool[] InversionDynamo = new bool[5];
        public bool[] LunarCannon = new bool[5];
    }
}
