// Stand-in for the WSP laser beam asset: only the two flags that the game sets.
using UnityEngine;

public class WSP_LaserBeamWS : MonoBehaviour
{
    public bool LaserBeamActive, LaserCanFire;
}
