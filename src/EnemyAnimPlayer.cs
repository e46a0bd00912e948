/*
 * Enables laser objects, plays a sound at this object, and after a delay turns every entry in
 * LaserComponents off again through DisableAttack.
 */
using UnityEngine;

public class EnemyAnimPlayer : MonoBehaviour
{
    public GameObject[] LaserComponents;
    public AudioClip attackSound;
    public float attackFinishTime = 0.6f;
    public void OnEnemyFirstAnimPlay() {
        // Only the third entry is enabled, so the array needs at least three items; DisableAttack
        // still turns all of them off after 0.2 seconds.
        LaserComponents[2].SetActive(true);
        AudioSource.PlayClipAtPoint(attackSound, transform.position);
        Invoke("DisableAttack",0.2f);
    }
    public void OnEnemyAnimPlay() {
        foreach(var comp in LaserComponents) {
            comp.SetActive(true);
        }
        AudioSource.PlayClipAtPoint(attackSound, transform.position);
        Debug.Log("laser attack");
        Invoke("DisableAttack",attackFinishTime);
    }

    private void DisableAttack() {
        foreach(var comp in LaserComponents) {
            comp.SetActive(false);
        }
    }
}
