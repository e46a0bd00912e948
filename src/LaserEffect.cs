/*
 * Draws a straight beam with a LineRenderer from this object along its forward axis each frame,
 * and damages whatever the beam touches. The beam ends at the first raycast hit, or a fixed
 * distance ahead when nothing is hit. The thisTag and otherTag pair decides who is hurt: Player
 * with Enemy hurts droids and AI characters, and Enemy with Player hurts the third-person player.
 */
using UnityEngine;
using GravityBox.AngryDroids;
using Invector.vCharacterController.AI;
using Invector.vCharacterController;
using Invector;

public class LaserEffect : MonoBehaviour
{
    public vDamage damage;
    public Transform overrideDamageSender;
    LineRenderer lr;
    public float speedOfPropogation;
    public string thisTag;
    public string otherTag;

    // Start is called before the first frame update
    void Start()
    {
        // The LineRenderer on this object needs at least two positions, since Update writes index
        // 0 and index 1.
        lr = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        lr.SetPosition(0, transform.position);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            if (hit.collider)
            {
                lr.SetPosition(1, hit.point);
                // Damage lands on every frame the ray stays on a target, so the total grows with
                // frame rate; a droid loses a fixed 5 melee points each frame.
                if (hit.collider.gameObject.GetComponent<DroidHealth>() && thisTag == "Player" && otherTag == "Enemy")
                {
                    hit.collider.gameObject.GetComponent<DroidHealth>().OnDamage(new DamageInfo(DamageType.Melee, 5, this.transform.position));
                    Debug.Log(hit.collider.gameObject.GetComponent<DroidHealth>().health);
                }
                if (hit.collider.gameObject.GetComponent<v_AIController>() && thisTag == "Player" && otherTag == "Enemy")
                {
                    Debug.Log(hit.collider.gameObject.name);
                    ApplyDamage(hit.transform, transform.position);
                }
                if (hit.collider.gameObject.GetComponent<vThirdPersonController>() && thisTag == "Enemy" && otherTag == "Player")
                {
                    ApplyDamage(hit.transform, transform.position);
                }
            }

        }
        else
        {
            // With speedOfPropogation set to 20, a beam that hits nothing is drawn 20 units ahead.
            lr.SetPosition(1, transform.position + transform.forward * speedOfPropogation);
        }

    }

    /// <summary>
    /// Writes hitReaction, sender and hitPosition into the damage template, then sends a new
    /// vDamage built from it; the callers pass the laser's own position as the hit point.
    /// </summary>
    protected virtual void ApplyDamage(Transform target, Vector3 hitPoint)
    {
        damage.hitReaction = true;
        damage.sender = (overrideDamageSender != null) ? overrideDamageSender : transform;
        damage.hitPosition = hitPoint;
        vDamageHelper.ApplyDamage(target.gameObject, new vDamage(damage));
    }
}
