// Stand-in for the Wwise Unity integration's object references and AK.Wwise wrapper bases (not the real thing):
// a reference is a ScriptableObject holding a Wwise object's name and id; the wrappers post through AkSoundEngine.
using System;
using UnityEngine;

public enum WwiseObjectType
{
    None,
    AcousticTexture,
    AuxBus,
    Event,
    GameParameter,
    State,
    StateGroup,
    Switch,
    SwitchGroup,
    Trigger,
}

public class WwiseObjectReference : ScriptableObject
{
    string objectName = "";
    uint id;

    public string ObjectName
    {
        get => objectName;
        set { objectName = value ?? ""; AkSoundEngine.SetName(id, objectName); }
    }

    public uint Id
    {
        get => id;
        set { id = value; AkSoundEngine.SetName(id, objectName); }
    }
}

// A state or switch value, which belongs to a group.
public class WwiseGroupValueObjectReference : WwiseObjectReference
{
    public WwiseObjectReference GroupObjectReference;
}

public class WwiseEventReference : WwiseObjectReference { }
public class WwiseRtpcReference : WwiseObjectReference { }
public class WwiseTriggerReference : WwiseObjectReference { }
public class WwiseAcousticTextureReference : WwiseObjectReference { }
public class WwiseAuxBusReference : WwiseObjectReference { }
public class WwiseStateReference : WwiseGroupValueObjectReference { }
public class WwiseSwitchReference : WwiseGroupValueObjectReference { }

namespace AK.Wwise
{
    [Serializable]
    public abstract class BaseType
    {
        public abstract WwiseObjectReference ObjectReference { get; set; }
        public abstract global::WwiseObjectType WwiseObjectType { get; }

        public uint Id => ObjectReference != null ? ObjectReference.Id : 0;
        public string Name => ObjectReference != null ? ObjectReference.ObjectName : string.Empty;

        public virtual bool IsValid() => ObjectReference != null;

        public bool Verify(AKRESULT result)
        {
            if (result != AKRESULT.AK_Success)
            {
                Debug.LogWarning("Wwise: " + GetType().Name + " " + Name + " failed: " + result);
            }
            return result == AKRESULT.AK_Success;
        }
    }

    [Serializable]
    public abstract class BaseGroupType : BaseType
    {
        public abstract global::WwiseObjectType WwiseObjectGroupType { get; }

        public WwiseObjectReference GroupWwiseObjectReference =>
            ObjectReference is WwiseGroupValueObjectReference v ? v.GroupObjectReference : null;

        public uint GroupId => GroupWwiseObjectReference != null ? GroupWwiseObjectReference.Id : 0;

        public override bool IsValid() => base.IsValid() && GroupWwiseObjectReference != null;
    }

    [Serializable]
    public class Event : BaseType
    {
        public WwiseEventReference WwiseObjectReference;

        public override WwiseObjectReference ObjectReference
        {
            get => WwiseObjectReference;
            set => WwiseObjectReference = value as WwiseEventReference;
        }

        public override global::WwiseObjectType WwiseObjectType => global::WwiseObjectType.Event;

        // Returns the playing id, 0 when the event is not valid.
        public uint Post(GameObject gameObject) => IsValid() ? AkSoundEngine.PostEvent(Id, gameObject) : 0;
    }
}
