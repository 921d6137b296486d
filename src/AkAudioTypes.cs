/// <summary>
/// Enumerations of sound engine options: positioning, spatialization, event actions, device state,
/// bank content, bus hierarchy, channel configuration, connections, diffraction, dynamic sequences,
/// floor plane and group type. Most number their members from 0 in order. AkAudioDeviceState,
/// AkBusHierarchyFlags and AkDiffractionFlags use power-of-two values so members can be combined as
/// bit flags.
/// </summary>
public enum Ak3DPositionType
{
  AK_3DPositionType_Emitter,
  AK_3DPositionType_EmitterWithAutomation,
  AK_3DPositionType_ListenerWithAutomation,
}

public enum Ak3DSpatializationMode
{
  AK_SpatializationMode_None,
  AK_SpatializationMode_PositionOnly,
  AK_SpatializationMode_PositionAndOrientation,
}

public enum AkActionOnEventType
{
  AkActionOnEventType_Stop,
  AkActionOnEventType_Pause,
  AkActionOnEventType_Resume,
  AkActionOnEventType_Break,
  AkActionOnEventType_ReleaseEnvelope,
}

public enum AkAudioDeviceState
{
  AkDeviceState_Unknown = 0,
  AkDeviceState_Active = 1,
  AkDeviceState_Disabled = 2,
  AkDeviceState_NotPresent = 4,
  AkDeviceState_Unplugged = 8,
  /// <summary>
  /// Unplugged 8, NotPresent 4, Disabled 2 and Active 1 combine to 15; Unknown is 0 and adds
  /// nothing.
  /// </summary>
  AkDeviceState_All = AkDeviceState_Unplugged | AkDeviceState_NotPresent | AkDeviceState_Disabled | AkDeviceState_Active,
}

public enum AkBankContent
{
  AkBankContent_StructureOnly,
  AkBankContent_All,
}

public enum AkBusHierarchyFlags
{
  AkBusHierarchy_Primary = 1,
  AkBusHierarchy_Secondary = 2,
  AkBusHierarchy_IsMaster = 128,
}

public enum AkChannelConfigType
{
  AK_ChannelConfigType_Anonymous,
  AK_ChannelConfigType_Standard,
  AK_ChannelConfigType_Ambisonic,
}

public enum AkChannelOrdering
{
  ChannelOrdering_Standard,
  ChannelOrdering_RunTime,
}

public enum AkConnectionType
{
  ConnectionType_Direct,
  ConnectionType_GameDefSend,
  ConnectionType_UserDefSend,
  ConnectionType_ReflectionsSend,
}

public enum AkDiffractionFlags
{
  DiffractionFlags_UseBuiltInParam = 1,
  DiffractionFlags_UseObstruction = 2,
  DiffractionFlags_CalcEmitterVirtualPosition = 8,
  /// <summary>
  /// The three flags 8, 2 and 1 combine to 11; the value 4 is unused.
  /// </summary>
  DefaultDiffractionFlags = DiffractionFlags_CalcEmitterVirtualPosition | DiffractionFlags_UseObstruction | DiffractionFlags_UseBuiltInParam,
}

public enum AkDynamicSequenceType
{
  DynamicSequenceType_SampleAccurate,
  DynamicSequenceType_NormalTransition,
}

public enum AkFloorPlane
{
  AkFloorPlane_XZ,
  AkFloorPlane_XY,
  AkFloorPlane_YZ,
  /// <summary>
  /// An alias of XZ, so both names have the value 0.
  /// </summary>
  AkFloorPlane_Default = AkFloorPlane_XZ,
}

public enum AkGroupType
{
  AkGroupType_Switch,
  AkGroupType_State,
}
