/*
 * Starts an attack a set delay after AttackPlayWithAnimation is called. If SetActiveAttack is set,
 * it is switched on, along with its laser beam flags if it has that component; otherwise a copy of
 * InstantiateableAttack is spawned and destroyed after attackDestroyTime. A sound plays either
 * way, and AttackDisable is scheduled after the same attackDestroyTime.
 */
using UnityEngine;

public class AttackOnAnimation : MonoBehaviour {
    public AudioClip attackAudio;
    public GameObject SetActiveAttack;
    public GameObject InstantiateableAttack;
    public float animationTimeDelay;
    public float attackDestroyTime;

    public void AttackPlayWithAnimation() {
        // Invoke finds the method by its string name, so renaming AttackInit silently stops the
        // attack.
        Invoke("AttackInit",animationTimeDelay);
        
    }

    private void AttackInit() {
        if(SetActiveAttack!=null) {
            SetActiveAttack.SetActive(true);
            if(SetActiveAttack.GetComponent<WSP_LaserBeamWS>()) {
                SetActiveAttack.GetComponent<WSP_LaserBeamWS>().LaserBeamActive = true;
                SetActiveAttack.GetComponent<WSP_LaserBeamWS>().LaserCanFire = true;
            }
        }
        else {
            GameObject newAttack = Instantiate(InstantiateableAttack, transform.position, Quaternion.identity);
            Destroy(newAttack, attackDestroyTime);
        }
        AudioSource.PlayClipAtPoint(attackAudio, transform.position);
        Invoke("AttackDisable", attackDestroyTime);
    }

    private void AttackDisable() {
        // Spawned copies are removed by their Destroy timer, so only the scene object needs
        // switching off.
        if(SetActiveAttack==null) {
            return;
        }
        SetActiveAttack.SetActive(false);
        if(SetActiveAttack.GetComponent<WSP_LaserBeamWS>()) {
                SetActiveAttack.GetComponent<WSP_LaserBeamWS>().LaserBeamActive = false;
                SetActiveAttack.GetComponent<WSP_LaserBeamWS>().LaserCanFire = false;
            }
    }
}
