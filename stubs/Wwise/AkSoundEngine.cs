// Stand-in for the Wwise sound engine's C# API (AkSoundEngine, native in Wwise): a device that keeps what the
// game sets (RTPC values global and per object, states, switches) and logs one line for what it would post.
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT
{
    AK_Success = 1,
    AK_Fail = 2,
}

public static class AkSoundEngine
{
    static readonly Dictionary<uint, float> globalRtpc = new Dictionary<uint, float>();
    static readonly Dictionary<GameObject, Dictionary<uint, float>> objectRtpc =
        new Dictionary<GameObject, Dictionary<uint, float>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<uint, uint> states = new Dictionary<uint, uint>();
    static readonly Dictionary<GameObject, Dictionary<uint, uint>> switches =
        new Dictionary<GameObject, Dictionary<uint, uint>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<uint, string> names = new Dictionary<uint, string>();
    static uint lastPlayingId;

    // WwiseObjectReference registers its name here so the log can say what was posted.
    internal static void SetName(uint id, string name) => names[id] = name;

    static string Label(uint id) => names.TryGetValue(id, out string n) && n != "" ? n + " (" + id + ")" : id.ToString();

    static string Who(GameObject go) => go != null ? go.name : "no object";

    static Dictionary<uint, T> Of<T>(Dictionary<GameObject, Dictionary<uint, T>> table, GameObject go)
    {
        if (!table.TryGetValue(go, out Dictionary<uint, T> d)) table[go] = d = new Dictionary<uint, T>();
        return d;
    }

    public static AKRESULT SetRTPCValue(uint rtpcId, float value, GameObject gameObject = null)
    {
        if (gameObject == null) globalRtpc[rtpcId] = value;
        else Of(objectRtpc, gameObject)[rtpcId] = value;
        return AKRESULT.AK_Success;
    }

    // valueType 2 asks for the object's value, 1 for the global one; an object without its own value answers the
    // global one (valueType becomes 1). Nothing set: AK_Fail.
    public static AKRESULT GetRTPCValue(uint rtpcId, GameObject gameObject, uint playingId, out float value, ref int valueType)
    {
        if (valueType == 2 && gameObject != null && objectRtpc.TryGetValue(gameObject, out Dictionary<uint, float> d)
            && d.TryGetValue(rtpcId, out value))
        {
            return AKRESULT.AK_Success;
        }
        if (globalRtpc.TryGetValue(rtpcId, out value))
        {
            valueType = 1;
            return AKRESULT.AK_Success;
        }
        return AKRESULT.AK_Fail;
    }

    public static AKRESULT SetState(uint stateGroupId, uint stateId)
    {
        states[stateGroupId] = stateId;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT GetState(uint stateGroupId, out uint stateId) =>
        states.TryGetValue(stateGroupId, out stateId) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;

    public static AKRESULT SetSwitch(uint switchGroupId, uint switchId, GameObject gameObject)
    {
        if (gameObject == null) return AKRESULT.AK_Fail;
        Of(switches, gameObject)[switchGroupId] = switchId;
        return AKRESULT.AK_Success;
    }

    public static AKRESULT GetSwitch(uint switchGroupId, GameObject gameObject, out uint switchId)
    {
        switchId = 0;
        return gameObject != null && switches.TryGetValue(gameObject, out Dictionary<uint, uint> d)
            && d.TryGetValue(switchGroupId, out switchId) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
    }

    public static AKRESULT PostTrigger(uint triggerId, GameObject gameObject)
    {
        Debug.Log("AkSoundEngine.PostTrigger " + Label(triggerId) + " on " + Who(gameObject));
        return AKRESULT.AK_Success;
    }

    // Returns a new playing id.
    public static uint PostEvent(uint eventId, GameObject gameObject)
    {
        lastPlayingId++;
        Debug.Log("AkSoundEngine.PostEvent " + Label(eventId) + " on " + Who(gameObject) + ", playing id " + lastPlayingId);
        return lastPlayingId;
    }
}
