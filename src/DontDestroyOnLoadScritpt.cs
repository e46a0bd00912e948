using UnityEngine;
/// <summary>
/// Start is empty, so this component does nothing when added.
/// </summary>
public class DontDestroyOnLoadScritpt : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
    }

}
