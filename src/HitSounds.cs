/*
 * Each method plays its clip at the main camera, so the volume does not depend on where this
 * object stands; Camera.main must exist.
 */
using UnityEngine;

public class HitSounds : MonoBehaviour
{
    public AudioClip RPunch;
    public AudioClip LPunch;
    public AudioClip RKick;

    public void RightPunch()
    {
        AudioSource.PlayClipAtPoint(RPunch, Camera.main.transform.position);
    }
    public void LeftPunch()
        {
        AudioSource.PlayClipAtPoint(LPunch, Camera.main.transform.position);
    }
    public void Kick()
        {
        AudioSource.PlayClipAtPoint(RKick, Camera.main.transform.position);
    }
}
