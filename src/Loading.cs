using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks an object in the scene.
/// </summary>
public class Loading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {   
    }
}
