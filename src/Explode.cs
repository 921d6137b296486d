using UnityEngine;

/// <summary>
/// Marker component referenced by LevelPortal; it holds no behaviour of its own.
/// </summary>
public class Explode : MonoBehaviour
{
}
