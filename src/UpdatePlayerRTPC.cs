/*
 * Each frame, copies the health of the EntityHealth on this GameObject into a public field and
 * sets it as the global value of the Wwise RTPC.
 */
using UnityEngine;

public class UpdatePlayerRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC PlayerHealthRTPC;

    public float PlayerCurrentHealth;

    private EntityHealth playerHealth;

    private void Start()
    {
        playerHealth = GetComponent<EntityHealth>();
    }

    private void Update()
    {
        PlayerCurrentHealth = playerHealth.currentHealth;
        PlayerHealthRTPC.SetGlobalValue(PlayerCurrentHealth);
    }
}
