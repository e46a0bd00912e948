using UnityEngine;
public class DontDestroyOnLoadScritpt : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

}
