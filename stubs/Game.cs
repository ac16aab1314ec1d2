// Stand-in for the game's own types (the game is a host that is not here): the members that the
// plug-in uses and the methods that its patches name. The patched methods that are called
// directly, not as engine messages, are kept from inlining, so that their patches run.
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using FP2Lib.Tools;
using UnityEngine;

public delegate void FPObjectState();

public enum FPActivationMode { PlayerRange, EnemyRange }

public enum FPBadgeType { STANDARD, CHALLENGE }

public enum FPBadgeVisible { ALWAYS, LOCKED }

public enum FPMapLocationType { NONE, STAGE, LAB, HUB }

public struct FPHitBox
{
    public bool enabled, visible;
    public float left, top, right, bottom;
}

/// <summary>
/// A stage object: its position is its own, and the stage moves its transform to it each frame.
/// </summary>
public class FPBaseObject : MonoBehaviour
{
    public Vector3 position;

    protected void Start()
    {
        position = transform.position;
        FPStage.objects.Add(this);
    }
}

public class FPPlayer : FPBaseObject
{
    public static int classID = 1;
    public FPHitBox hbTouch;
}

public class ItemCrystal : FPBaseObject
{
    public FPActivationMode activationMode;
}

public class ItemBox : FPBaseObject
{
    public FPActivationMode activationMode;
}

public class FPStage : MonoBehaviour
{
    public static bool checkpointEnabled;
    internal static List<FPBaseObject> objects = new List<FPBaseObject>();

    void Awake() => objects.Clear();

    void Start()
    {
    }

    void LateUpdate()
    {
        foreach (FPBaseObject obj in objects) obj.transform.position = obj.position;
    }

    /// <summary>
    /// Steps obj to the next live stage object of the class whose classID is given, starting from
    /// the first when obj is null; false, with obj null, after the last.
    /// </summary>
    public static bool ForEach(int classID, ref FPBaseObject obj)
    {
        for (int i = objects.IndexOf(obj) + 1; i < objects.Count; i++)
        {
            if (objects[i].GetType().GetField("classID", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as int? != classID) continue;
            obj = objects[i];
            return true;
        }
        obj = null;
        return false;
    }

    public static void DestroyStageObject(FPBaseObject obj)
    {
        objects.Remove(obj);
        Object.Destroy(obj.gameObject);
    }
}

public static class FPCollision
{
    /// <summary>
    /// Whether the two hitboxes, placed at their objects' positions, overlap.
    /// </summary>
    public static bool CheckOOBB(FPBaseObject objA, FPHitBox hbA, FPBaseObject objB, FPHitBox hbB)
    {
        return hbA.enabled && hbB.enabled
            && objA.position.x + hbA.left <= objB.position.x + hbB.right && objB.position.x + hbB.left <= objA.position.x + hbA.right
            && objA.position.y + hbA.bottom <= objB.position.y + hbB.top && objB.position.y + hbB.bottom <= objA.position.y + hbA.top;
    }
}

public static class FPAudio
{
    public static void PlaySfx(AudioClip clip) => System.Console.WriteLine("FPAudio.PlaySfx: " + clip.name);
}

public class FPHudDigit : MonoBehaviour
{
    public int digitValue;

    public void SetDigitValue(int value) => digitValue = value;
}

public class FPHudMaster : MonoBehaviour
{
    GameObject timerPanel;

    void Start()
    {
        timerPanel = new GameObject("Timer Panel");
        timerPanel.transform.parent = transform;
    }
}

public class FPCheckpoint : FPBaseObject
{
    /// <summary>
    /// Turns checkpoints on for the stage.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Set_Checkpoint() => FPStage.checkpointEnabled = true;
}

public class FPResultsMenu : MonoBehaviour
{
    void Start()
    {
    }
}

public static class FPSaveManager
{
    public static int[] storyFlag = new int[100];

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void LoadFromFile(int f)
    {
    }

    /// <summary>
    /// The save folder is made when it is needed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SaveToFile(int f) => Directory.CreateDirectory(GameInfo.getProfilePath());

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteFile(int f)
    {
    }
}

public class MenuClassicTile
{
    public int stageID;
    public bool hub;
}

/// <summary>
/// Each frame shows the header of the tile under the cursor.
/// </summary>
public class MenuClassic : MonoBehaviour
{
    public GameObject textRecord;
    public MenuClassicTile[] stages;
    int currentTile;

    void Start()
    {
        textRecord = new GameObject("Record Text");
        textRecord.transform.parent = transform;
    }

    void Update() => UpdateHeader();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void UpdateHeader()
    {
    }
}

public class FPMap
{
    public FPMapLocation[] locations;
}

public class FPMapLocation
{
    public FPMapLocationType type;
    public FPMapRequirements requirements = new FPMapRequirements();
    public FPMapPointers pointers = new FPMapPointers();
}

public class FPMapRequirements
{
    /// <summary>
    /// The story flag that the location needs; 0 for none.
    /// </summary>
    public int self;
}

public class FPMapPointers
{
    public int stageID;
}

/// <summary>
/// Each frame runs the map's default state while its cursor rests on a location.
/// </summary>
public class MenuWorldMap : MonoBehaviour
{
    public GameObject textRecord;
    FPMap[] renderedMap;
    int currentMap;
    int currentLocation;

    void Start()
    {
        textRecord = new GameObject("Record Text");
        textRecord.transform.parent = transform;
    }

    void Update() => State_Default();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void State_Default()
    {
    }
}
