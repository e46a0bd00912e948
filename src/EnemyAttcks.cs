using UnityEngine;

public class EnemyAttcks : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void AlienAttack()
    {
        // Plays the state named by an empty string on the Animator of this object.
        GetComponent<Animator>().Play("");
    }
}
