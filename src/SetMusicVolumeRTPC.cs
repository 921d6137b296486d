/*
 * Holds a Wwise RTPC reference for music volume, set in the Inspector.
 */
using UnityEngine;

public class SetMusicVolumeRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC MusicVolumeRTPC;

    private void Update()
    {
    }
}
