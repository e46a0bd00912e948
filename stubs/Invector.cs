// Stand-in for the Invector third-person controller asset: damage, a character with health that
// takes it, the player's controller and the AI enemy. Deaths are reported to the game manager, as
// the game's copy of the asset did.
using UnityEngine;

namespace Invector
{
    public class vDamage
    {
        public float damageValue;
        public bool hitReaction;
        public Transform sender;
        public Vector3 hitPosition;

        public vDamage() { }

        public vDamage(vDamage damage)
        {
            damageValue = damage.damageValue;
            hitReaction = damage.hitReaction;
            sender = damage.sender;
            hitPosition = damage.hitPosition;
        }
    }

    public static class vDamageHelper
    {
        public static void ApplyDamage(GameObject receiver, vDamage damage) => receiver.GetComponent<vCharacter>()?.TakeDamage(damage);
    }

    public abstract class vCharacter : MonoBehaviour
    {
        public float maxHealth = 100, currentHealth;
        bool dead;

        void Start() => currentHealth = maxHealth;

        public void TakeDamage(vDamage damage)
        {
            currentHealth -= damage.damageValue;
            if (currentHealth > 0 || dead) return;
            dead = true;
            Debug.Log(name + " dies");
            Die();
        }

        protected abstract void Die();

        /// <summary>
        /// An enemy's death: counted by the game manager, and its object switched off.
        /// </summary>
        internal static void EnemyDies(GameObject enemy)
        {
            MyGameManager.instance.enemyDeadCount++;
            enemy.SetActive(false);
        }
    }
}

namespace Invector.vCharacterController
{
    public class vThirdPersonController : vCharacter
    {
        /// <summary>
        /// The game's own field: the player's laser, switched on by PlayerSpecialAttack.
        /// </summary>
        public LaserEffect LaserEffect;

        protected override void Die() => MyGameManager.instance.ReviveSession();
    }
}

namespace Invector.vCharacterController.AI
{
    public class v_AIController : vCharacter
    {
        protected override void Die() => EnemyDies(gameObject);
    }
}
