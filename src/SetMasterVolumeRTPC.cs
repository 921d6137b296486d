/*
 * Holds a Wwise RTPC reference for master volume, set in the Inspector.
 */
using UnityEngine;

public class SetMasterVolumeRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC MasterVolumeRTPC;

    private void Update()
    {
    }
}
