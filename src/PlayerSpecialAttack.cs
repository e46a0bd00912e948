/*
 * Runs the player's two special attacks. One briefly turns on the laser object held by the current
 * player's controller, and the other drops a ground effect just above the player's feet for 6
 * seconds; each plays its clip at this object's position.
 */
using GravityBox.AngryDroids;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSpecialAttack : MonoBehaviour
{
    public GameObject groundDestroyer;
    [Header("1.laser 2. ground")]
    public AudioClip atk1Clip;
    [Header("1.laser 2. ground")]
    public AudioClip atk2Clip;

    public void SpecialAttack1Effect()
    {
        MyGameManager.instance.Player[MyGameManager.instance.PlayerId].GetComponent<Invector.vCharacterController.vThirdPersonController>().LaserEffect.gameObject.SetActive(true);
        AudioSource.PlayClipAtPoint(atk1Clip, transform.position);
        // Invoke finds DisableSpecialEffect1 by name, so renaming it leaves the laser on; the 0.25
        // seconds are scaled time.
        Invoke("DisableSpecialEffect1", 0.25f);
    }

    void DisableSpecialEffect1()
    {
        MyGameManager.instance.Player[MyGameManager.instance.PlayerId].GetComponent<Invector.vCharacterController.vThirdPersonController>().LaserEffect.gameObject.SetActive(false);
    }

    public void SpecialAttack2Effect()
    {
        GameObject obj = Instantiate(groundDestroyer, MyGameManager.instance.Player[MyGameManager.instance.PlayerId].transform.position + new Vector3(0, 0.1f, 0),Quaternion.identity);
        AudioSource.PlayClipAtPoint(atk2Clip, transform.position);
        Destroy(obj, 6);
    }
}
