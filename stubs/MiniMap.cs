// Stand-in for the bl_MiniMap asset: the map's singleton and the target it follows.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public static bl_MiniMap instance;
    public GameObject m_Target;

    void Awake() => instance = this;
}
