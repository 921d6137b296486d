// Stand-in for the A* Pathfinding Project's AstarPath component (not the real thing): no graph exists here and
// nothing reads one, so Scan does nothing.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public void Scan()
    {
    }
}
