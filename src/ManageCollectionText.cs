using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The floating text a collectible leaves when picked up.
/// </summary>
public class ManageCollectionText : MonoBehaviour
{
    [SerializeField]
    private float displayTime = 1f;

    public void makeText(string message)
    {
        GetComponent<Text>().text = message;
        Destroy(gameObject, displayTime);
    }
}
