/*
 * Holds a Wwise RTPC reference for sound-effect volume, set in the Inspector.
 */
using UnityEngine;

public class SetSFXVolumeRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC SFXVolumeRTPC;

    private void Update()
    {
    }
}
