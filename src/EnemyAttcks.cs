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
        // Plays the attack state on the Animator of this object.
        GetComponent<Animator>().Play("Attack");
    }
}
