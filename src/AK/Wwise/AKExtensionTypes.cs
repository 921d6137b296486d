/*
 * Wraps audio engine objects (acoustic texture, aux bus, game parameter, state, switch, trigger)
 * as serializable fields. Each class stores one reference of its own kind and exposes it through
 * the shared ObjectReference property, reporting its kind through WwiseObjectType. The classes
 * that act on the engine first check IsValid, then make one AkSoundEngine call with Id (plus
 * GroupId for states and switches) and pass the returned result to Verify. CallbackFlags only
 * holds a raw unsigned value.
 */
using System;

namespace AK.Wwise
{
	[Serializable]
	public class AcousticTexture : BaseType
	{
		public WwiseAcousticTextureReference	WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				// The as cast means assigning a reference of another kind stores null rather than
				// throwing, so the getter can then return null.
				WwiseObjectReference = value as WwiseAcousticTextureReference;
			}
		}
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.AcousticTexture; } }
	}

	[Serializable]
	public class AuxBus : BaseType
	{
		public WwiseAuxBusReference	WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				WwiseObjectReference = value as WwiseAuxBusReference;
			}
		}
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.AuxBus; } }
	}

	[Serializable]
	public class CallbackFlags
    {
        public uint value;
    }

	[Serializable]
	public class RTPC : BaseType
	{
		public WwiseRtpcReference	WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				WwiseObjectReference = value as WwiseRtpcReference;
			}
		}
		/// <summary>
		/// A game parameter reference backs this class, so it reports GameParameter rather than an
		/// RTPC kind.
		/// </summary>
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.GameParameter; } }

		public void SetValue(UnityEngine.GameObject gameObject, float value)
		{
			// When IsValid is false no engine call is made and Verify is skipped, so the call does
			// nothing silently.
			if (IsValid())
			{
                var r = AkSoundEngine.SetRTPCValue(Id, value, gameObject);
                Verify(r);
            }
		}

		public float GetValue(UnityEngine.GameObject gameObject)
		{
			float value = 0.0f;
			if (IsValid())
			{
                // Unity's bool conversion is false for both null and destroyed objects, so both
                // get 1 and a live object gets 2. The engine may overwrite valueType through ref,
                // but it is not read afterwards.
                int valueType = gameObject ? 2 : 1;
                var r = AkSoundEngine.GetRTPCValue(Id, gameObject, 0, out value, ref valueType);
                Verify(r);
			}

			// Stays 0.0f when IsValid is false, so an invalid parameter reads as zero rather than
			// failing.
			return value;
		}

		public void SetGlobalValue(float value)
		{
			if (IsValid())
			{
                // This overload takes no game object, unlike SetValue, so the value is set
                // globally.
                var r = AkSoundEngine.SetRTPCValue(Id, value);
                Verify(r);
            }
		}

		public float GetGlobalValue()
		{
			// Passing null makes GetValue select the global query kind.
			return GetValue(null);
		}
	}

	[Serializable]
	public class State : BaseGroupType
	{
		public WwiseStateReference	WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				WwiseObjectReference = value as WwiseStateReference;
			}
		}
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.State; } }
		/// <summary>
		/// SetValue needs both ids: GroupId names the state group and Id the state within it.
		/// </summary>
		public override WwiseObjectType WwiseObjectGroupType { get { return global::WwiseObjectType.StateGroup; } }

        public void SetValue()
		{
			if (IsValid())
			{
                // No game object is passed, so the state change is global and not tied to one
                // emitter.
                var r = AkSoundEngine.SetState(GroupId, Id);
                Verify(r);
            }
		}
	}

	[Serializable]
	public class Switch : BaseGroupType
	{
		public WwiseSwitchReference	WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				WwiseObjectReference = value as WwiseSwitchReference;
			}
		}
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.Switch; } }
		public override WwiseObjectType WwiseObjectGroupType { get { return global::WwiseObjectType.SwitchGroup; } }

        public void SetValue(UnityEngine.GameObject gameObject)
		{
			if (IsValid())
			{
                // Unlike State, a switch is set per game object, so the same group can hold
                // different values on different objects.
                var r = AkSoundEngine.SetSwitch(GroupId, Id, gameObject);
                Verify(r);
            }
		}
	}

	[Serializable]
	public class Trigger : BaseType
	{
		public WwiseTriggerReference WwiseObjectReference;
		public override WwiseObjectReference ObjectReference
		{
			get
			{
				return WwiseObjectReference;
			}
			set
			{
				WwiseObjectReference = value as WwiseTriggerReference;
			}
		}
		public override WwiseObjectType WwiseObjectType { get { return global::WwiseObjectType.Trigger; } }

		public void Post(UnityEngine.GameObject gameObject)
		{
			if (IsValid())
			{
                // The trigger is posted on the given game object, using the same IsValid gate and
                // Verify check as the other types.
                var r = AkSoundEngine.PostTrigger(Id, gameObject);
                Verify(r);
			}
		}
	}
} // namespace AK.Wwise
